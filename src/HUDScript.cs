/*
 * Draws a shells line and a score-and-hunters line in each OnGUI, from text that is rebuilt only
 * when updateHudText runs, either directly or after a hunter is used. Once startFading is called,
 * the shells line fades and stops being drawn; the pause handler sets the global pause flag and
 * shows the assigned panel.
 */
using UnityEngine;

/// <summary>
/// Shows shells left, score and hunter missiles left, and opens the pause panel.
/// </summary>
public class HUDScript : MonoBehaviour
{
	const float FADE_TIME = 1f;

	[SerializeField]
	private GameObject PausePanel;
	public GUIStyle textStyle;
	private string shellsText = "";
	private string scoreText = "";
	private float shellsAlpha = 1f;
	private bool isFading = false;

	public void updateHudText()
	{
		shellsText = "Shells : " + Constant.totalBullets;
		scoreText = "Score : " + Constant.totalScore + "  Hunters : " + PreferenceManager.getHunterWeaponCount();
	}

	public void consumeAndUpdateHunterDetails()
	{
		PreferenceManager.consumeHunterWeapon();
		updateHudText();
	}

	/// <summary>
	/// The shells count fades out over FADE_TIME.
	/// </summary>
	public void startFading()
	{
		isFading = true;
	}

	public void onPausePressed()
	{
		Constant.isGamePaused = true;
		PausePanel.SetActive(true);
	}

	void Update()
	{
		if (isFading)
		{
			// With FADE_TIME at 1 and 60 frames a second, alpha falls by about 1/60 each frame and
			// reaches 0 after one second.
			shellsAlpha = Mathf.Max(0f, shellsAlpha - Time.deltaTime / FADE_TIME);
		}
	}

	void OnGUI()
	{
		if (shellsAlpha > 0f)
		{
			Color color = GUI.color;
			GUI.color = new Color(color.r, color.g, color.b, shellsAlpha);
			GUI.Label(new Rect(10, 40, 150, 30), shellsText, textStyle);
			GUI.color = color;
		}
		GUI.Label(new Rect(170, 40, 300, 30), scoreText, textStyle);
	}
}
