using UnityEngine;

/// <summary>
/// The coin panel (InAppPanel) over the store.
/// </summary>
public class InAppScreenHandler : MonoBehaviour
{
	void OnEnable()
	{
		Constant.Current_Scene = Constant.Scenes.BuyCoin;
	}

	public void BackButtonPressed()
	{
		Constant.Current_Scene = Constant.Scenes.Store;
		gameObject.SetActive(false);
	}
}
