using UnityEngine;

/// <summary>
/// The pause panel, tagged PausePanel.
/// </summary>
public class PauseScript : MonoBehaviour
{
	public void onResumePressed()
	{
		Constant.isGamePaused = false;
		gameObject.SetActive(false);
	}
}
