/*
 * Plays the opening narrative before the main menu: six lines of story text fade in one after
 * another over a black background, and then the scene switches to MainMenu. InitScene starts the
 * sequence, showing a splash texture first on one pay channel. PlayStory reveals each line by
 * fading a black 1x1 mask texture drawn over it. A tap anywhere skips ahead, and OnDisable also
 * forces the switch. EnterMainMenu's swithScene flag makes the scene load and sound play happen
 * only once, however many of these paths fire.
 */
using UnityEngine;
using System.Collections;

public class StoryBeginNarrative : MonoBehaviour
{
	public float lineInterval = 1f;
	public float pageInterval = 2f;
	public Font font;
	public SoundFXController storySoundCtrl;
	public SoundFXController pictureSoundCtrl;
	public Texture2D textStoryBG;
	public Texture2D companyBG;

	/// <summary>
	/// Vertical positions of the six text lines, 80 units apart to match the 80-unit line height.
	/// </summary>
	private float[] startY = new float[] { 144, 224, 304, 384, 464, 544 };
	private Texture2D texBlackBg;
	private Texture2D[] texMasks;
	private Texture2D texStroy2Mask;
	private Texture2D texStroy6Mask;

	private TextScript narrativeScripts;
	private GUIStyle narrativeStyle;

	private Rect[] targetStroyPicRects;
	private Rect[] storyPicRects = new Rect[6];
	private bool showNarrative, showStory, swithScene;
	private bool showCompany = false;
	private float playStoryTime;
	
	void Awake()
	{
		texBlackBg = new Texture2D(1, 1);
		texBlackBg.SetPixel(0, 0, Color.black);
		texBlackBg.Apply();
		// Each mask is a 1x1 texture stretched over its line's rect; starting opaque black hides
		// the line until FadeIn lowers the alpha.
		texMasks = new Texture2D[6];
		for (int i = 0; i < 6; i++)
		{
			texMasks[i] = new Texture2D(1, 1);
			texMasks[i].SetPixel(0, 0, Color.black);
			texMasks[i].Apply();
		}
		texStroy2Mask = new Texture2D(1, 1);
		texStroy2Mask.SetPixel(0, 0, Color.black);
		texStroy2Mask.Apply();
		texStroy6Mask = new Texture2D(1, 1);
		texStroy6Mask.SetPixel(0, 0, Color.black);
		texStroy6Mask.Apply();
		narrativeScripts = StaticGameScripts.GetSceneScript("Story");
		narrativeStyle = new GUIStyle();
		narrativeStyle.normal.textColor = Color.white;
		narrativeStyle.fontSize = (int)CsGUI.CY(50);
		narrativeStyle.fontStyle = FontStyle.Bold;
		narrativeStyle.alignment = TextAnchor.MiddleCenter;
		narrativeStyle.stretchWidth = false;
		narrativeStyle.font = font;

		targetStroyPicRects = new Rect[6];
		targetStroyPicRects[0] = CsGUI.CRect(15, 95, 208, 586, UIRelative.AllRelative);
		targetStroyPicRects[1] = CsGUI.CRect(235, 95, 552, 268, UIRelative.AllRelative);
		targetStroyPicRects[2] = CsGUI.CRect(236, 378, 268, 303, UIRelative.AllRelative);
		targetStroyPicRects[3] = CsGUI.CRect(516, 378, 263, 292, UIRelative.AllRelative);
		targetStroyPicRects[4] = CsGUI.CRect(524, 390, 263, 292, UIRelative.AllRelative);
		targetStroyPicRects[5] = CsGUI.CRect(802, 95, 208, 586, UIRelative.AllRelative);
	}

	void Start()
	{
		// Only the StoreKit channel starts the sequence here; otherwise nothing runs until
		// InitScene is called.
		if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.StoreKit)
		{
			InitScene();
		}
	}

	public void InitScene()
	{
		Debug.Log("InitScene");
		StartCoroutine(BeginSceneAndInit());
	}

	IEnumerator BeginSceneAndInit()
	{
		// Time scale is reset to 1 because WaitForSeconds and Time.deltaTime follow scaled time,
		// and at a scale of zero the waits and fades would stall.
		Time.timeScale = 1;
        if( GlobalPlayerInfo.Instance.payChannel == IAPPlugin.JalvoliaPay)
        {
            showCompany = true;
            // Shows the splash for 4 s before the narrative, and only on the JalvoliaPay channel.
            yield return new WaitForSeconds(4);
            showCompany = false;
        }
	
		Debug.Log("PlayStory");
		
		showNarrative = true;
		// Started by name so that StopCoroutine("PlayStory") in OnGUI and OnDisable can stop it; a
		// string stop only affects coroutines started by string.
		StartCoroutine("PlayStory");
	}


	void OnGUI()
	{
		// A depth of -100 puts this GUI in front of other OnGUI scripts that have a higher depth.
		GUI.depth = -100;
	    // During the splash only the company texture is drawn and the method returns early, so the
	    // skip button does not exist yet.
	    if(showCompany)
	    {
	        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), companyBG);
	        return;
	    }
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texBlackBg);
		if (showNarrative)
		{
			// Keys are built by string concatenation, so these read Begin11 through Begin16.
			GUI.Label(CsGUI.CRect(0, startY[0], 1024, 80, UIRelative.AllRelative), narrativeScripts.GetScript("Begin1" + 1), narrativeStyle);
			GUI.Label(CsGUI.CRect(0, startY[1], 1024, 80, UIRelative.AllRelative), narrativeScripts.GetScript("Begin1" + 2), narrativeStyle);
			GUI.Label(CsGUI.CRect(0, startY[2], 1024, 80, UIRelative.AllRelative), narrativeScripts.GetScript("Begin1" + 3), narrativeStyle);
			GUI.Label(CsGUI.CRect(0, startY[3], 1024, 80, UIRelative.AllRelative), narrativeScripts.GetScript("Begin1" + 4), narrativeStyle);
			GUI.Label(CsGUI.CRect(0, startY[4], 1024, 80, UIRelative.AllRelative), narrativeScripts.GetScript("Begin1" + 5), narrativeStyle);
			GUI.Label(CsGUI.CRect(0, startY[5], 1024, 80, UIRelative.AllRelative), narrativeScripts.GetScript("Begin1" + 6), narrativeStyle);
			// Masks are drawn after the text, so each one covers its line until its alpha reaches
			// zero.
			for (int i = 0; i < 6; i++)
				GUI.DrawTexture(CsGUI.CRect(0, startY[i], 1024, 80, UIRelative.AllRelative), texMasks[i]);
		}
		
		// An invisible full-screen button acts as the skip. During the narrative it stops
		// PlayStory and goes to the menu; once showStory is true it also starts WaitToLoad. Fades
		// that are already running keep going.
		if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Label"))
		{
			if (showNarrative)
			{
				StopCoroutine("PlayStory");
				showNarrative = false;
				EnterMainMenu();
			}
			else if (showStory)
			{
				showStory = false;
				EnterMainMenu();
				StartCoroutine(WaitToLoad());
			}
		}
		
		// Drawn last so the title sits over the background and the masks.
		float titlescale = 230;
		GUI.DrawTexture(CsGUI.CRect(0, 30, titlescale, titlescale, UIRelative.AllRelative), textStoryBG);
	}

	void OnDisable()
	{
		// Stops every AudioSource on this object and forces the menu switch, which is skipped if a
		// switch already happened.
		foreach (AudioSource audio in GetComponents<AudioSource>())
		{
			audio.Stop();
		}
		StopCoroutine("PlayStory");
		EnterMainMenu();
	}

	/// <summary>
	/// Starts one line's fade every lineInterval seconds without waiting for it. With the default
	/// of 1 s, each fade ends as the next begins, and the menu loads after six intervals, about 6
	/// s.
	/// </summary>
	IEnumerator PlayStory()
	{
		playStoryTime = Time.time;
		StartCoroutine(FadeIn(texMasks[0]));
		yield return new WaitForSeconds(lineInterval);
		StartCoroutine(FadeIn(texMasks[1]));
		yield return new WaitForSeconds(lineInterval);
		StartCoroutine(FadeIn(texMasks[2]));
		yield return new WaitForSeconds(lineInterval);
		StartCoroutine(FadeIn(texMasks[3]));
		yield return new WaitForSeconds(lineInterval);
		StartCoroutine(FadeIn(texMasks[4]));
		yield return new WaitForSeconds(lineInterval);
		StartCoroutine(FadeIn(texMasks[5]));
		yield return new WaitForSeconds(lineInterval);
		
		showNarrative = false;
		EnterMainMenu();
	}

	/// <summary>
	/// Alpha falls from 1 by deltaTime/lineInterval per frame and is clamped at 0, with Apply
	/// uploading the pixel each step. At 0.02 s frames and a lineInterval of 1, that takes 50
	/// frames.
	/// </summary>
	IEnumerator FadeIn(Texture2D tex)
	{
		Color c = Color.black;
		while (c.a > 0)
		{
			c.a -= Time.deltaTime / lineInterval;
			if (c.a < 0)
				c.a = 0;
			tex.SetPixel(0, 0, c);
			tex.Apply();
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Moves one picture rect from startRect to its target over time seconds and snaps it to the
	/// target at the end. It stops early, without snapping, once neither the narrative nor the
	/// story is showing.
	/// </summary>
	IEnumerator PopUp(int rectIndex, Rect startRect, float time)
	{
		float timeStamp = Time.time;
		while (Time.time - timeStamp < time)
		{
			if (!showNarrative && !showStory)
			{
				yield break;
			}
			storyPicRects[rectIndex] = CsGUI.LerpRect(startRect, targetStroyPicRects[rectIndex], (Time.time - timeStamp) / time);
			yield return new WaitForEndOfFrame();
		}
		storyPicRects[rectIndex] = targetStroyPicRects[rectIndex];
	}

	IEnumerator WaitToLoad()
	{
		// After a 0.1 s pause, stops the picture sound, snaps every picture to its final rect and
		// makes the second story mask transparent.
		yield return new WaitForSeconds(0.1f);
		pictureSoundCtrl.AdSource.Stop();
		for (int i = 0; i < 6; i++)
			storyPicRects[i] = targetStroyPicRects[i];
		texStroy2Mask.SetPixel(0, 0, Color.clear);
		texStroy2Mask.Apply();
		EnterMainMenu();
	}

	/// <summary>
	/// Makes all six line masks opaque black again, hiding the text for a fresh fade.
	/// </summary>
	void SetMask()
	{
		for (int i = 0; i < 6; i++)
		{
			texMasks[i].SetPixel(0, 0, Color.black);
			texMasks[i].Apply();
		}
	}

	private void EnterMainMenu()
	{
		// These flags change on every call, even after the switch, which is why a tap after the
		// first call takes the showStory branch.
		showNarrative = false;
		showStory = true;
		// The swithScene guard means the calls from PlayStory, OnGUI, WaitToLoad and OnDisable
		// play the sound and load MainMenu only once.
		if (swithScene)
		{
			return;
		}

		swithScene = true;
		GlobalPlayerInfo.Instance.GetComponent<SoundFXController>().Play();
		SceneTools.LoadLevel("MainMenu");
	}
}
