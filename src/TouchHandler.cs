using UnityEngine;

public enum ScreenTouchType { SINGLE }

/// <summary>
/// Turns the single touch (read through the mouse calls) into OnTouchStart, OnTouchMoved and
/// OnTouchEnd. It listens in LateUpdate, so a subclass may keep its own Update.
/// </summary>
public class TouchHandler : MonoBehaviour
{
	protected Camera cam;
	private Vector3 lastPosition;
	private float touchStartTime;

	protected virtual void LateUpdate()
	{
		Vector3 position = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			touchStartTime = Time.timeSinceLevelLoad;
			lastPosition = position;
			OnTouchStart(position, ScreenTouchType.SINGLE);
		}
		else if (Input.GetMouseButton(0) && position != lastPosition)
		{
			OnTouchMoved(position, position - lastPosition, Time.timeSinceLevelLoad - touchStartTime, ScreenTouchType.SINGLE);
			lastPosition = position;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			OnTouchEnd(position, Time.timeSinceLevelLoad - touchStartTime, ScreenTouchType.SINGLE);
		}
	}

	protected virtual void OnTouchStart(Vector3 tapPosition, ScreenTouchType touchType) { }

	protected virtual void OnTouchMoved(Vector3 tapPosition, Vector3 deltaMove, float duration, ScreenTouchType touchType) { }

	protected virtual void OnTouchEnd(Vector3 tapPosition, float duration, ScreenTouchType touchType) { }

	/// <summary>
	/// The object whose collider lies under the screen point, seen through cam, else null.
	/// </summary>
	public GameObject GetTouchedGameObj(Vector3 screenPoint)
	{
		RaycastHit hit;
		if (Physics.Raycast(cam.ScreenPointToRay(screenPoint), out hit))
		{
			return hit.collider.gameObject;
		}
		return null;
	}
}
