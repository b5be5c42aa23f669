/*
 * Draws the main menu with Unity's immediate-mode GUI and sends the player into one of three game
 * modes. Awake lays out the start and target rectangles. Start builds the button style and
 * launches a chain of 0.2 s slide-in coroutines: logo, panel, then each button in turn. Each
 * button gets its label only when its own slide finishes, so it shows empty text until then. OnGUI
 * redraws every frame from the current rect fields, which the coroutines overwrite. A mode button
 * stores the chosen GameMode on the shared GlobalPlayerInfo before it loads the next scene or
 * opens a popup.
 */
using UnityEngine;
using System.Collections;


public class MainMenuGUI : MonoBehaviour {
		// Use this for initialization
		void Start () {
			// The style is copied from the skin before it is edited, so scaling its padding and
			// font size with CsGUI.CY leaves the skin's own style unchanged.
			gameBtnStyle = new GUIStyle(mySkin.GetStyle("btnSelectGame"));
			gameBtnStyle.padding.top = (int)CsGUI.CY(gameBtnStyle.padding.top);
			gameBtnStyle.fontSize = (int)CsGUI.CY(gameBtnStyle.fontSize);
			
			scripts = StaticGameScripts.GetSceneScript("MainMenu");
			StartCoroutine(AnimateLogo());
			StaticGameData.GetSignReward(0);
		}

		private void Awake()
		{
			CsGUI.Reset();
			// The logo and panel start rects match the ones AnimateLogo and AnimatePanelBg lerp
			// from, so each slide begins where the element is first drawn.
			logoRect = CsGUI.CRect(322, -100, 381, 315, UIRelative.AllRelative);
			panelBgRect = CsGUI.CRect(352, 768, 319, 376, UIRelative.AllRelative);
			// Each button rect gets zero width and height here and keeps them until its own slide
			// coroutine starts replacing the rect.
			singleButtonRect = CsGUI.CRect(1024, 768, 0, 0, UIRelative.AllRelative);
			survivalButtonRect = CsGUI.CRect(1024, 768, 0, 0, UIRelative.AllRelative);
			endlessButtonRect = CsGUI.CRect(1024, 768, 0, 0, UIRelative.AllRelative);
			
			targetLogoRect = CsGUI.CRect(322, 60, 381, 315, UIRelative.AllRelative);
			targetPanelBgRect = CsGUI.CRect(352, 315, 319, 376, UIRelative.AllRelative);
			targetSingleButtonRect = CsGUI.CRect(408, 335, 206,89, UIRelative.AllRelative);
			targetSurvivalButtonRect = CsGUI.CRect(408, 428, 206, 89, UIRelative.AllRelative);
			targetEndlessButtonRect = CsGUI.CRect(408, 524, 206, 89, UIRelative.AllRelative);
			
			// Needs a GlobalData object carrying GlobalPlayerInfo in the scene, because the next
			// line uses the result of Find directly.
			playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
			playerInfo.audio.Play();

			infoMessageStyle = new GUIStyle();
			infoMessageStyle.font = mySkin.font;
			infoMessageStyle.fontSize = (int)CsGUI.CY(30);
			infoMessageStyle.normal.textColor = Color.white;
			infoMessageStyle.alignment = TextAnchor.MiddleCenter;
			infoMessageStyle.fontStyle = FontStyle.Bold;
			infoMessageStyle.richText = true;
			infoMessageStyle.wordWrap = true;
		}

		void OnGUI()
		{
			GUI.skin = mySkin;
			// While isButtonActive is false, an invisible full-screen button is drawn ahead of
			// every other control. IMGUI handles events in drawing order, so this button takes the
			// click and the menu buttons stay inert while the info board is open.
			if (!isButtonActive)
			{
				GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Label");
			}
			GUI.DrawTexture(logoRect, gameLogo);
			GUI.DrawTexture(panelBgRect, playModeSelectionBg);
			
			DrawLeftSelectionPanel();
		}

		private void DrawLeftSelectionPanel()
		{
			// Single mission starts the outro slide and the loading mask, records the mode, and
			// then begins loading SelectCharacter asynchronously, so the outro plays while the
			// scene loads.
			if (GUI.Button(singleButtonRect, button1, gameBtnStyle))
			{
				StartCoroutine(AnimateUIOutro());
				GetComponent<UISceneLoadingMask>().Show(null);
				playerInfo.currentGameMode = GameMode.SingleMission;
				SceneTools.LoadLevelAsync("SelectCharacter");
				Debug.Log("Load Scene: SelectCharacter");
			}
			// The button in survivalButtonRect carries the EndlessChallenge label and mode. It
			// loads SelectCharacter only once endless mode is unlocked; otherwise it locks the
			// menu and shows the unlock-condition board.
			if (GUI.Button(survivalButtonRect, button2, gameBtnStyle))
			{
				if (PlayerStoreData.Instance.endlessModeUnlocked)
				{
					playerInfo.currentGameMode = GameMode.EndlessChallenge;
					SceneTools.LoadLevelAsync("SelectCharacter");
				}
				else
				{
					isButtonActive = false;
					// The board is given ShowUnlockEndlessModeCondition, which draws the condition
					// text, and the Sure script text.
					GetComponent<CommonInfoBroad>().ShowInfoBroad(
						Board.ENDLESS_GAME_MODE_CONDITION, 
						ShowUnlockEndlessModeCondition, 
						StaticGameScripts.GetSceneScript("MainMenu").GetScript("Sure"),
						null,
						0);
				}
			}
			GUI.enabled = true;
			// The third button, labelled from the Setting script, sets InterGame mode and opens
			// the name-input popup instead of loading a scene.
			if (GUI.Button(endlessButtonRect, button3, gameBtnStyle))
			{
				playerInfo.currentGameMode = GameMode.InterGame;
				GetComponent<InputNamePanel>().Popup(CsGUI.CRect(270, 172, 497, 269, UIRelative.AllRelative));
			}
			GUI.enabled = true;
		}

		/// <summary>
		/// Counts down from 0.2 s, and progress is 1 - remaining/0.2, so after 0.05 s the logo is a
		/// quarter of the way to its target. Once the countdown drops below zero the rect snaps
		/// exactly to the target, and only then does the panel slide start, so the animations run
		/// strictly one after another.
		/// </summary>
		private IEnumerator AnimateLogo()
		{
			float animateTime = 0.2f;
			while (animateTime > 0)
			{
				animateTime -= Time.deltaTime;
				if (animateTime < 0)
				{
					logoRect = targetLogoRect;
					break;
				}
				logoRect = CsGUI.LerpRect(CsGUI.CRect(322, -100, 381, 315, UIRelative.AllRelative), targetLogoRect, 1 - animateTime / 0.2f);
				yield return new WaitForEndOfFrame();
			}
			StartCoroutine(AnimatePanelBg());
		}
		
		private IEnumerator AnimatePanelBg()
		{
			float animateTime = 0.2f;
			while (animateTime > 0)
			{
				animateTime -= Time.deltaTime;
				if (animateTime < 0)
				{
					panelBgRect = targetPanelBgRect;
					break;
				}
				panelBgRect = CsGUI.LerpRect(CsGUI.CRect(352, 768, 319, 376, UIRelative.AllRelative), targetPanelBgRect, 1 - animateTime / 0.2f);
				yield return new WaitForEndOfFrame();
			}
			StartCoroutine(AnimateButton1());
		}
		/// <summary>
		/// Uses the same 0.2 s slide as AnimateLogo. The label is assigned after the slide ends,
		/// and then the next button's slide begins.
		/// </summary>
		private IEnumerator AnimateButton1()
		{
			float animateTime = 0.2f;
			while (animateTime > 0)
			{
				animateTime -= Time.deltaTime;
				if (animateTime < 0)
				{
					singleButtonRect = targetSingleButtonRect;
					break;
				}
				singleButtonRect = CsGUI.LerpRect(CsGUI.CRect(308, 185, 406, 289, UIRelative.AllRelative), targetSingleButtonRect, 1 - animateTime / 0.2f);
				yield return new WaitForEndOfFrame();
			}
			button1 = scripts.GetScript("SingleStory");
			StartCoroutine(AnimateButton2());
		}
		
		private IEnumerator AnimateButton2()
		{
			float animateTime = 0.2f;
			while (animateTime > 0)
			{
				animateTime -= Time.deltaTime;
				if (animateTime < 0)
				{
					survivalButtonRect = targetSurvivalButtonRect;
					break;
				}
				survivalButtonRect = CsGUI.LerpRect(CsGUI.CRect(308, 278, 406, 289, UIRelative.AllRelative), targetSurvivalButtonRect, 1 - animateTime / 0.2f);
				yield return new WaitForEndOfFrame();
			}
			button2 = scripts.GetScript("EndlessChallenge");
			StartCoroutine(AnimateButton3());
		}
		
		/// <summary>
		/// Last link of the chain; nothing further is started after the third label is set.
		/// </summary>
		private IEnumerator AnimateButton3()
		{
			float animateTime = 0.2f;
			while (animateTime > 0)
			{
				animateTime -= Time.deltaTime;
				if (animateTime < 0)
				{
					endlessButtonRect = targetEndlessButtonRect;
					break;
				}
				endlessButtonRect = CsGUI.LerpRect(CsGUI.CRect(308, 374, 406, 289, UIRelative.AllRelative), targetEndlessButtonRect, 1 - animateTime / 0.2f);
				yield return new WaitForEndOfFrame();
			}
			button3 = scripts.GetScript("Setting");
		}

		/// <summary>
		/// Each frame lerps from the current rect rather than from a fixed start, while the
		/// fraction grows, so the motion speeds toward the exit rects. Nothing snaps the rects
		/// after the loop ends.
		/// </summary>
		private IEnumerator AnimateUIOutro()
		{
			float animateTime = 0.2f;
			while (animateTime > 0)
			{
				animateTime -= Time.deltaTime;
				logoRect = CsGUI.LerpRect(logoRect, CsGUI.CRect(322, -320, 381, 315, UIRelative.AllRelative), 1 - animateTime / 0.2f);
				panelBgRect = CsGUI.LerpRect(panelBgRect, CsGUI.CRect(352, 768, 319, 376, UIRelative.AllRelative), 1 - animateTime / 0.2f);
				singleButtonRect = CsGUI.LerpRect(singleButtonRect, CsGUI.CRect(408, 850, 206, 89, UIRelative.AllRelative), 1 - animateTime / 0.2f);
				survivalButtonRect = CsGUI.LerpRect(survivalButtonRect, CsGUI.CRect(408, 940, 206, 89, UIRelative.AllRelative), 1 - animateTime / 0.2f);
				endlessButtonRect = CsGUI.LerpRect(endlessButtonRect, CsGUI.CRect(408, 1030, 206, 89, UIRelative.AllRelative), 1 - animateTime / 0.2f);
				yield return new WaitForEndOfFrame();
			}
		}

		/// <summary>
		/// Draws the condition text for the locked-mode board, using the bold, wrapped, white
		/// infoMessageStyle built in Awake.
		/// </summary>
		private void ShowUnlockEndlessModeCondition()
		{
			GUI.Label(
				CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative),
				StaticGameScripts.GetSceneScript("MainMenu").GetScript("UnlockEndlessModeCondition"),
				infoMessageStyle);
		}

		/// <summary>
		/// Labels stay empty until each button's slide-in completes.
		/// </summary>
		private string button1 = string.Empty;
		private string button2 = string.Empty;
		private string button3 = string.Empty;
		/// <summary>
		/// False while the unlock-condition board is up; OnInfoBoardYes sets it back to true.
		/// </summary>
		private bool isButtonActive = true;

		public GUISkin mySkin;
		public Texture2D gameLogo;
		public Texture2D playModeSelectionBg;
		public Texture2D settingIcon;
		public Texture2D texBigGear;
		public Texture2D texSmallGear;



		private GlobalPlayerInfo playerInfo;


		private Rect logoRect;
		private Rect panelBgRect;
		private Rect singleButtonRect;
		private Rect survivalButtonRect;
		private Rect endlessButtonRect;

		private Rect targetLogoRect;
		private Rect targetPanelBgRect;
		private Rect targetSingleButtonRect;
		private Rect targetSurvivalButtonRect;
		private Rect targetEndlessButtonRect;

		private GUIStyle gameBtnStyle;
		private GUIStyle infoMessageStyle;


		private TextScript scripts;


		private void OnInfoBoardYes()
		{
			isButtonActive = true;
		}
}
