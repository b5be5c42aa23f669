using UnityEngine;

/// <summary>
/// The story shown when the last map of a chapter is won: BattleSceneManager enables it instead of
/// loading the next scene. It shows the chapter's text (the "Story" script's "Finish" + sceneID)
/// until the player goes on or showTime passes, then loads the level select.
/// </summary>
public class FinishSceneStory : MonoBehaviour
{
	[HideInInspector]
	public int sceneID;

	public float showTime = 8f;
	public Texture2D background;
	public Font font;
	public string nextScene = "SelectLevel";

	private string story = string.Empty;
	private float shownAt;
	private bool leaving;
	private GUIStyle storyStyle;

	public string Story
	{
		get { return story; }
	}

	void Awake()
	{
		// Off until the battle is won.
		enabled = false;
	}

	void OnEnable()
	{
		TextScript script = StaticGameScripts.GetSceneScript("Story");
		story = script != null ? script.GetScript("Finish" + sceneID) : string.Empty;
		storyStyle = new GUIStyle();
		storyStyle.font = font;
		storyStyle.fontSize = (int)CsGUI.CY(40);
		storyStyle.alignment = TextAnchor.MiddleCenter;
		storyStyle.wordWrap = true;
		storyStyle.normal.textColor = Color.white;
		shownAt = Time.realtimeSinceStartup;
		leaving = false;
	}

	void OnGUI()
	{
		if (leaving)
		{
			return;
		}
		if (background != null)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);
		}
		GUI.Label(CsGUI.CRect(112, 184, 800, 400), story, storyStyle);
		bool pressed = GUI.Button(CsGUI.CRect(412, 620, 200, 70), "OK");
		if (pressed || Time.realtimeSinceStartup - shownAt > showTime)
		{
			Leave();
		}
	}

	private void Leave()
	{
		leaving = true;
		Time.timeScale = 1;
		SceneTools.LoadLevelAsync(nextScene);
	}
}
