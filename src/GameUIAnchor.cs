using UnityEngine;

// Keeps a window's child at one side of the screen that the UI camera sees. The window layer gives
// it the camera, clears needUpdate and calls refresh when the window is shown or resized.
public class GameUIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center
	}

	public Camera uiCamera;
	public Side side = Side.Center;
	// A share of the screen size added to the side's point.
	public Vector2 relativeOffset = Vector2.zero;
	public bool needUpdate = true;

	void Update()
	{
		if(needUpdate)
		{
			refresh();
		}
	}

	public void refresh()
	{
		if(uiCamera == null)
		{
			return;
		}
		float x = 0.5f;
		float y = 0.5f;
		if(side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft)
		{
			x = 0f;
		}
		else if(side == Side.BottomRight || side == Side.Right || side == Side.TopRight)
		{
			x = 1f;
		}
		if(side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight)
		{
			y = 0f;
		}
		else if(side == Side.TopLeft || side == Side.Top || side == Side.TopRight)
		{
			y = 1f;
		}
		Vector3 screenPos = new Vector3(Screen.width * (x + relativeOffset.x), Screen.height * (y + relativeOffset.y), 0f);
		Vector3 worldPos = uiCamera.ScreenToWorldPoint(screenPos);
		// Only x and y follow the screen; z keeps the window's depth layer.
		worldPos.z = transform.position.z;
		transform.position = worldPos;
	}
}
