using UnityEngine;

/// <summary>
/// Draws the tutorials on the main camera: an info board with the guide's text and a button that
/// moves the guide on, or a finger pointing at a spot of the screen (coordinates of the 1024x768
/// layout) with a tip, optionally masking everything else so only that spot can be pressed.
/// Disabled, it draws nothing.
/// </summary>
public class GuideUI : MonoBehaviour
{
	public delegate void DrawGuideInfo();
	public delegate void GuideOperationComplete(bool timeout);

	private static GuideUI instance;

	public GUIStyle infoStyle = new GUIStyle();
	public GUIStyle tipStyle = new GUIStyle();
	public GUIStyle buttonStyle = new GUIStyle();
	public Texture2D boardTexture;
	public Texture2D fingerTexture;
	public string continueText = "OK";

	// How far the finger swings, in layout pixels, and how fast.
	public float fingerSwing = 15f;
	public float fingerSpeed = 4f;

	private DrawGuideInfo drawInfo;
	private GuideOperationComplete onComplete;
	private float showBoardTime;
	private bool showBoard;

	private bool showFinger;
	private Rect fingerRect;
	private Rect maskHoleRect;
	private FingerShowType fingerType;
	private string fingerTip = string.Empty;
	private bool showMask;
	private bool flashFinger;
	private GUIStyle maskStyle = new GUIStyle();

	/// <summary>
	/// The GuideUI of the main camera; one is added, disabled, when the camera has none.
	/// </summary>
	public static GuideUI Instance
	{
		get
		{
			if (instance == null && Camera.mainCamera != null)
			{
				instance = Camera.mainCamera.GetComponent<GuideUI>();
				if (instance == null)
				{
					instance = Camera.mainCamera.gameObject.AddComponent<GuideUI>();
					instance.enabled = false;
				}
			}
			return instance;
		}
	}

	public bool IsShowingBoard
	{
		get { return enabled && showBoard; }
	}

	public bool IsShowingFinger
	{
		get { return enabled && showFinger; }
	}

	public FingerShowType FingerType
	{
		get { return fingerType; }
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void OnDisable()
	{
		showBoard = false;
		showFinger = false;
	}

	/// <summary>
	/// Shows an info board that draw fills in; its button calls complete. The board comes up
	/// delay seconds later (real time, as the game may be paused for it).
	/// </summary>
	public void ShowGuideInfoBroad(DrawGuideInfo draw, GuideOperationComplete complete, float delay = 0f)
	{
		drawInfo = draw;
		onComplete = complete;
		showBoardTime = Time.realtimeSinceStartup + delay;
		showBoard = true;
		showFinger = false;
		enabled = true;
	}

	public void ShowFingerGuide(Rect target, FingerShowType type, string tip, bool mask, bool flash)
	{
		ShowFingerGuide(target, target, type, tip, mask, flash);
	}

	/// <summary>
	/// Points at target; with mask, only maskHole (the part of the screen the step needs) can be
	/// pressed.
	/// </summary>
	public void ShowFingerGuide(Rect target, Rect maskHole, FingerShowType type, string tip, bool mask, bool flash)
	{
		fingerRect = target;
		maskHoleRect = maskHole;
		fingerType = type;
		fingerTip = tip ?? string.Empty;
		showMask = mask;
		flashFinger = flash;
		showFinger = true;
		showBoard = false;
		enabled = true;
	}

	void OnGUI()
	{
		GUI.depth = -10;
		if (showBoard)
		{
			DrawBoard();
		}
		else if (showFinger)
		{
			DrawFinger();
		}
	}

	private void DrawBoard()
	{
		if (Time.realtimeSinceStartup < showBoardTime)
		{
			return;
		}
		Rect boardRect = CsGUI.CRect(200, 200, 624, 320);
		if (boardTexture != null)
		{
			GUI.DrawTexture(boardRect, boardTexture);
		}
		if (drawInfo != null)
		{
			drawInfo();
		}
		if (GUI.Button(CsGUI.CRect(452, 440, 120, 55), continueText, buttonStyle))
		{
			showBoard = false;
			GuideOperationComplete complete = onComplete;
			onComplete = null;
			if (complete != null)
			{
				complete(false);
			}
		}
	}

	private void DrawFinger()
	{
		if (showMask)
		{
			// Four buttons around the hole catch every press that misses it.
			Rect hole = maskHoleRect;
			GUI.Button(CsGUI.CRect(0, 0, CsGUI.DesignWidth, hole.y), string.Empty, maskStyle);
			GUI.Button(CsGUI.CRect(0, hole.yMax, CsGUI.DesignWidth, CsGUI.DesignHeight - hole.yMax), string.Empty, maskStyle);
			GUI.Button(CsGUI.CRect(0, hole.y, hole.x, hole.height), string.Empty, maskStyle);
			GUI.Button(CsGUI.CRect(hole.xMax, hole.y, CsGUI.DesignWidth - hole.xMax, hole.height), string.Empty, maskStyle);
		}

		if (flashFinger && Mathf.Repeat(Time.realtimeSinceStartup, 0.6f) > 0.45f)
		{
			return;
		}
		Vector2 offset = FingerOffset(Mathf.Sin(Time.realtimeSinceStartup * fingerSpeed) * fingerSwing);
		Rect finger = FingerRect();
		finger.x += offset.x;
		finger.y += offset.y;
		if (fingerTexture != null)
		{
			GUI.DrawTexture(CsGUI.CRect(finger.x, finger.y, finger.width, finger.height), fingerTexture);
		}
		if (fingerTip.Length > 0)
		{
			GUI.Label(CsGUI.CRect(finger.x - 60, finger.y + finger.height, 220, 60), fingerTip, tipStyle);
		}
	}

	// Where the finger sits: above the target pointing down, beside it pointing left or right,
	// or on it for the rotate gesture.
	private Rect FingerRect()
	{
		const float size = 80;
		Rect t = fingerRect;
		float centerX = t.x + t.width / 2;
		float centerY = t.y + t.height / 2;
		switch (fingerType)
		{
		case FingerShowType.PointDown:
			return new Rect(centerX - size / 2, t.y - size, size, size);
		case FingerShowType.PointLeft:
			return new Rect(t.xMax, centerY - size / 2, size, size);
		case FingerShowType.PointRight:
			return new Rect(t.x - size, centerY - size / 2, size, size);
		default:
			return new Rect(centerX - size / 2, centerY - size / 2, size, size);
		}
	}

	// The swing: towards the target and back, or round in a circle for the rotate gesture.
	private Vector2 FingerOffset(float swing)
	{
		switch (fingerType)
		{
		case FingerShowType.PointDown:
			return new Vector2(0, swing);
		case FingerShowType.PointLeft:
			return new Vector2(-swing, 0);
		case FingerShowType.PointRight:
			return new Vector2(swing, 0);
		default:
			float angle = Time.realtimeSinceStartup * fingerSpeed;
			return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * fingerSwing;
		}
	}
}
