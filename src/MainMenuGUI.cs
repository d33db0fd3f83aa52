/*
 * Runs the main menu on Unity's immediate-mode GUI: the screen field picks which screen method
 * OnGUI calls each frame, and button clicks inside those methods change that field to move between
 * screens. Start sets up shared state once: a random skybox, the first level shown on the
 * selection page, unlocking bonus levels 40 to 42 from saved medals, and the five-slot scores
 * cache. OnGUI recomputes scaleFactor before any screen draws, and most sizes are multiplied by
 * it. Each screen sets titleTexture, which OnGUI then draws. Settings are written into static
 * fields on Player and Level and stored through Level.SavePreferences. Pressing Go on a selected
 * level switches to the Loading screen and starts loading the game scene in the background.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MainMenuGUI : MonoBehaviour
{
	/// <summary>
	/// Number of level slots on one selection page. The literal 5 in Start's loop and in the label
	/// positions of LevelSelectionScreen matches this value.
	/// </summary>
	private const int levelPerPage = 5;

	public GUIText loadingText;

	public GUIStyle titleStyle;
	public GUIStyle[] mainButtonsStyle;
	public GUIStyle howToPlayButtonStyle;
	public GUIStyle settingsButtonStyle;
	public GUIStyle fullVersionButtonStyle;
	public GUIStyle continueButtonStyle;
	public GUIStyle backButtonStyle;
	public GUIStyle highscoresButtonStyle;
	public GUIStyle menuButtonStyle;
	public GUIStyle goButtonStyle;
	public GUIStyle creditsButtonStyle;
	public GUIStyle smallTextStyle;
	public GUIStyle leftArrowStyle;
	public GUIStyle rightArrowStyle;
	public GUISkin skin;

	public Texture2D titleChooseLevel;
	public Texture2D titleHowToPlay;
	public Texture2D titleOptions;
	public Texture2D titleSettings;
	public Texture2D titleFullVersion;
	public Texture2D turtleTexture;
	public Texture2D surfTexture;
	public Texture2D betaTexture;
	public Texture2D touchTexture;
	public Texture2D backgroundTexture;
	public Texture2D goButtonDisabled;

	public Texture2D controlModeTexture;
	public PlatformTexture adjustmentsTexture;
	public Texture2D accelModeOn;
	public Texture2D accelModeOff;
	public Texture2D touchModeOn;
	public Texture2D touchModeOff;

	public Texture2D lockTexture;
	public Texture2D medalBoxOn;
	public Texture2D medalBoxOff;
	public Texture2D[] medalTexture;
	public Texture2D bonusMedalBoxOn;
	public Texture2D bonusMedalBoxOff;
	public Texture2D[] bonusMedalTexture;
	public Texture2D currentLevelTexture;

	public Texture2D eggSmall;
	public Texture2D eggSmallDisabled;
	public PlatformTexture howToPlayTexture1;
	public PlatformTexture howToPlayTexture2;
	public PlatformTexture howToPlayTexture3;
	public Texture2D howToPlayTexture4;

	public Texture2D fullVersionTexture;
	public GUITexture background;

	public AudioClip sfxDefault;
	public AudioClip sfxBackButton;
	public AudioClip sfxChooseLevel;

	/// <summary>
	/// Which screen OnGUI draws. LevelDetail and Credits have no case in OnGUI, so they fall to the
	/// default and draw the main screen.
	/// </summary>
	public enum ScreenMenu
	{
		Welcome,
		Main,
		LevelSelection,
		LevelDetail,
		HowToPlay1,
		HowToPlay2,
		HowToPlay3,
		HowToPlay4,
		Options,
		FullVersion,
		SettingsControlMode,
		SettingsAdjustments,
		Credits,
		Loading
	}

	public Material[] skyboxMaterials;
	public Color[] skyboxTintColors;
	public Color[] ambientLights;

	/// <summary>
	/// Screen width divided by 960, clamped to 0.2..1. It is recomputed at the top of each OnGUI
	/// pass, so every screen method reads the current value.
	/// </summary>
	private float scaleFactor;
	/// <summary>
	/// The screen to draw. Changing it inside a button handler takes effect on the next GUI pass.
	/// </summary>
	private ScreenMenu screen;
	/// <summary>
	/// Set by the active screen method on each pass, or null for no title. OnGUI draws it as a
	/// clickable title after the screen.
	/// </summary>
	private Texture2D titleTexture;

	/// <summary>
	/// Zero-based level index of the first slot on the selection page. Labels show it plus one.
	/// </summary>
	private int startLevel;

	/// <summary>
	/// Cached scores for the five visible slots. Slot i holds level startLevel + i, and LoadScores
	/// refills the objects in place.
	/// </summary>
	private LevelScore[] scores = new LevelScore[levelPerPage];
	/// <summary>
	/// -1 means no level is selected, which disables the Go button. The selection is kept across
	/// page changes.
	/// </summary>
	private int selectedLevel = -1;
	private LevelScore selLevelScore = new LevelScore();
	private int unlockedLevel;
	/// <summary>
	/// Counts clicks on the title image. The tenth click wipes all saved preferences.
	/// </summary>
	private int hiddenClickCount;

	private string fullVersionURL;
	
	void Start ()
	{
		int i;
		// Integer Random.Range excludes the upper bound, so the index is valid for
		// skyboxMaterials. skyboxTintColors and ambientLights must be at least as long.
		int skyboxIndex = UnityEngine.Random.Range(0, skyboxMaterials.Length);
		
		//set full version URL
		switch (Application.platform) {
		case RuntimePlatform.Android:
			fullVersionURL = "https://market.android.com/details?id=com.example.turtlesurfft";
			break;
		case RuntimePlatform.IPhonePlayer:
			fullVersionURL = "http://itunes.com/apps/turtlesurf";
			break;
		default:
			fullVersionURL = "http://www.studio.example";
			break;
		}
		
		// timeScale carries over between scenes. Time.time and timeSinceLevelLoad are scaled by
		// it, so a leftover 0 would freeze the welcome slide-in and the blinking prompts.
		Time.timeScale = 1;
		loadingText.enabled = false;
		unlockedLevel = LevelScore.GetUnlockedLevel();
		// Puts the highest unlocked level in the fourth slot of the page. For example,
		// unlockedLevel 10 gives 7, so the page shows levels 7..11.
		startLevel = unlockedLevel - levelPerPage + 2;
		print("startLevel = " + startLevel);
		// Keeps the page within regular levels 0..39. For example, unlockedLevel 39 gives 36, and
		// 36 + 5 = 41 > 40, so it becomes 35 (levels 35..39). Bonus levels are reached only by
		// paging right.
		if (startLevel + levelPerPage > 40) {
			startLevel = 35;
		}
		// Early progress gives a negative start. For example, unlockedLevel 1 gives -2, which
		// becomes 0.
		if (startLevel < 0) {
			startLevel = 0;
		}

		titleTexture = null;
		
		print("startLevel = " + startLevel);
		RenderSettings.skybox = skyboxMaterials[skyboxIndex];
		RenderSettings.skybox.SetColor("_Tint", skyboxTintColors[skyboxIndex]);
		RenderSettings.ambientLight = ambientLights[skyboxIndex];

		// Runs before LoadScores, so a bonus level unlocked here already shows as unlocked on the
		// first page load.
		CheckExtraLevel();
		// The score objects must exist before LoadScores, which only reads into them.
		for (i = 0; i < 5; i++) {
			scores[i] = new LevelScore();
		}
		LoadScores ();
		hiddenClickCount = 0;
		// Level.loadMenuIndex chooses which menu screen opens when this scene starts.
		screen = Level.loadMenuIndex;
	}

	void test()
	{
		LevelScore s = new LevelScore();
		for (int i=0;i<40;i++)
		{
			s.level = i;
			s.medal = 3;
			s.Write();
		}
	}

	/// <summary>
	/// Reads the medals of levels 0..39. Bonus level 40 unlocks when every level has a medal of at
	/// least 1, level 41 needs at least 2 everywhere, and level 42 needs 3 everywhere.
	/// </summary>
	private void CheckExtraLevel()
	{
		int i;
		bool[] extraLevelOk = new bool[3];
		LevelScore[] levelScores = new LevelScore[40];

		for(i=0;i<extraLevelOk.Length;i++)
			extraLevelOk[i] = true;

		for(i=0;i<40;i++)
		{
			levelScores[i] = new LevelScore();
			levelScores[i].Read(i);

			// Each flag is cleared by a single level below its threshold. A level with medal 2,
			// for example, clears only flag 2.
			if (levelScores[i].medal < 1) 
				extraLevelOk[0] = false;
			if (levelScores[i].medal < 2) 
				extraLevelOk[1] = false;
			if (levelScores[i].medal < 3) 
				extraLevelOk[2] = false;
		}

		for (i=0;i<extraLevelOk.Length;i++)
		{
			print("extraLevelOk["+i+"] = "+extraLevelOk[i]);
			if (extraLevelOk[i]) {
				LevelScore score = new LevelScore ();
				score.Read (40 + i);
				// Unlocks only when the stored medal is negative, which the selection screen draws
				// as locked. An already-unlocked bonus level keeps its record.
				if (score.medal < 0)
					LevelScore.UnlockLevel(40 + i);
			}
		}
	}

	void OnGUI()
	{
		int i;
		Rect rect = new Rect();
		
		//draw loading screen
		if (screen == ScreenMenu.Loading) {
			LoadingScreen();
			return;
		}
		
		// Example: a width of 480 gives 0.5. Widths of 960 and above give 1, so art is never
		// enlarged, and widths below 192 stay at 0.2.
		scaleFactor = Mathf.Clamp(Screen.width / 960f, 0.2f, 1);
		
		// The background is scaled, then centred on the screen. Screens receive this rect and
		// place their controls relative to it.
		rect.width = backgroundTexture.width * scaleFactor;
		rect.height = backgroundTexture.height * scaleFactor;
		rect.x = Screen.width / 2 - rect.width / 2;
		rect.y = Screen.height / 2 - rect.height / 2;
		
		if (screen != ScreenMenu.Welcome)
			GUI.DrawTexture(rect, backgroundTexture);
		
		switch (screen)
		{
		case ScreenMenu.Welcome:
			WelcomeScreen();
			break;
		case ScreenMenu.Main:
			MainScreen(rect);
			break;
		case ScreenMenu.LevelSelection:
			LevelSelectionScreen(rect);
			break;
		case ScreenMenu.HowToPlay1:
			HowToPlayScreen1(rect);
			break;
		case ScreenMenu.HowToPlay2:
			HowToPlayScreen2(rect);
			break;
		case ScreenMenu.HowToPlay3:
			HowToPlayScreen3(rect);
			break;
		case ScreenMenu.HowToPlay4:
			HowToPlayScreen4(rect);
			break;
		case ScreenMenu.Options:
			OptionsScreen(rect);
			break;
		case ScreenMenu.SettingsAdjustments:
			SettingsAdjustmentsScreen(rect);
			break;
		case ScreenMenu.SettingsControlMode:
			SettingsControlModeScreen(rect);
			break;
		case ScreenMenu.FullVersion:
			FullVersionScreen(rect);
			break;
		case ScreenMenu.Loading:
			break;
		default:
			MainScreen(rect);
			break;
		}
		
		// Drawn after the switch because the screen method has just set titleTexture for this
		// pass. It is centred horizontally, 8 scaled pixels below the background's top.
		if (titleTexture != null) {
			if (GUI.Button(new Rect(Screen.width/2 - titleTexture.width/2 * scaleFactor, rect.y + 8 * scaleFactor, titleTexture.width * scaleFactor, titleTexture.height * scaleFactor), titleTexture, string.Empty))
				if (++hiddenClickCount == 10)
				{
					PlayerPrefs.DeleteAll();
					Application.LoadLevel("mainMenu");
				}
		}
	}
	
	void WelcomeScreen()
	{
		Rect rect = new Rect();
		
		titleTexture = null;
		
		rect.width = turtleTexture.width * scaleFactor;
		rect.height = turtleTexture.height * scaleFactor;
		// Mathf.Lerp clamps its t to 0..1, so the turtle slides from off the left edge to the
		// centre during the first second and then stays.
		rect.x = Mathf.Lerp(-rect.width, Screen.width/2 - rect.width/2, Time.timeSinceLevelLoad);
		rect.y = Screen.height/2 - 200 * scaleFactor;
		GUI.DrawTexture(rect, turtleTexture);
		
		rect.width = surfTexture.width * scaleFactor;
		rect.height = surfTexture.height * scaleFactor;
		// t is offset by one second, so the surf image waits at the right edge until second 1,
		// then slides in by second 2. It ends 64 scaled pixels right of centre.
		rect.x = Mathf.Lerp(Screen.width, Screen.width/2 - rect.width/2 + 64 * scaleFactor, Time.timeSinceLevelLoad-1);
		rect.y = Screen.height/2 + 10 * scaleFactor;
		GUI.DrawTexture(rect, surfTexture);
		
		// The prompt and the tap area appear only after 2.5 seconds, so early taps during the
		// intro do nothing.
		if (Time.timeSinceLevelLoad > 2.5f) {
			// (int)(Time.time*2) steps every half second, and odd steps draw the prompt, so it
			// blinks on and off every half second.
			if((int)(Time.time*2) % 2 != 0 ){
				rect.width = touchTexture.width * scaleFactor;
				rect.height = touchTexture.height * scaleFactor;
				rect.x = Screen.width / 2 - rect.width / 2;
				rect.y = Screen.height * 0.78f;
				GUI.DrawTexture(rect, touchTexture);
			}
			
			rect.width = Screen.width;
			rect.height = Screen.height;
			rect.x = 0;
			rect.y = 0;
			
			// An invisible button the size of the screen, so a tap anywhere opens the main screen.
			if (GUI.Button(rect, string.Empty, string.Empty)) {
				screen = ScreenMenu.Main;
			}
		}
	}
	
	void MainScreen(Rect rectBackground)
	{
		int i;
		Rect rect = new Rect();
		
		titleTexture = null;
		
		rect.width = turtleTexture.width * .5f * scaleFactor;
		rect.height = turtleTexture.height * .5f * scaleFactor;
		rect.x = Screen.width/2 - rect.width/2;
		// Both images are drawn at half size, raised so the turtle overlaps the top edge of the
		// background by a quarter of its height.
		rect.y = rectBackground.y - rect.height/4;
		GUI.DrawTexture(rect, turtleTexture);
		
		rect.width = surfTexture.width * .5f * scaleFactor;
		rect.height = surfTexture.height * .5f * scaleFactor;
		rect.x = Screen.width/2 - rect.width/3;
		rect.y = rectBackground.y + rect.height * 1.5f;
		GUI.DrawTexture(rect, surfTexture);
		
		for (i = 0; i < mainButtonsStyle.Length; i++)
		{
			rect.width = mainButtonsStyle[i].normal.background.width * scaleFactor;
			// Height keeps the aspect ratio of the style's background texture at the scaled width.
			rect.height = rect.width * ((float)mainButtonsStyle[i].normal.background.height / mainButtonsStyle[i].normal.background.width);
			rect.x = Screen.width / 2 - rect.width / 2;
			// The first button's bottom sits 24 scaled pixels below the screen centre, and each
			// next button is one button-height lower, so they stack without gaps.
			rect.y = Screen.height / 2 + 24 * scaleFactor - rect.height + i * rect.height;
			if (GUI.Button(rect, string.Empty, mainButtonsStyle[i])) {
				PlaySound(sfxDefault);
				switch(i) {
				// Recomputes the page the same way Start does, so the selection opens near the
				// current progress, and clears any old selection.
				case 0: //LevelSelection
					startLevel = unlockedLevel - levelPerPage + 2;
					if (startLevel + levelPerPage > 40) {
						startLevel = 35;
					}
					if (startLevel < 0) {
						startLevel = 0;
					}
					LoadScores ();
					selectedLevel = -1;
					screen = ScreenMenu.LevelSelection;
					break;
				case 1: //Options
					screen = ScreenMenu.Options;
					break;
				case 2: //ExitGame
					Application.Quit();
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Draws one page of five level slots with medals, best scores and level numbers, the paging
	/// arrows, the total score, and the Highscores, back and Go buttons. It reads scores, which
	/// must match startLevel.
	/// </summary>
	void LevelSelectionScreen(Rect rectBackground)
	{
		int i;
		int width = (int)(medalBoxOn.width * scaleFactor);
		int height = (int)(medalBoxOn.height * scaleFactor);
		int yPos = (int)(rectBackground.y + rectBackground.height * 0.4f);
		
		Rect rect = new Rect();
		
		titleTexture = titleChooseLevel;
		
		for(i=0;i<levelPerPage;i++) {
			Texture2D on, off;
			int level = startLevel + i;
			
			rect.width = width;
			rect.height = height;
			rect.x = Screen.width / 2 - rect.width * levelPerPage / 2 + rect.width * i;
			rect.y = yPos;
			
			// A slot is playable when its medal is 0..3. Level 0 is always playable so a new
			// player can start. Any other value draws the lock.
			if ((scores[i].medal > -1 && scores[i].medal < 4) || level == 0) {
				// Levels 40..42 are the bonus levels and use their own box art.
				if (level >= 40 && level < 43) {
					on = bonusMedalBoxOn;
					off = bonusMedalBoxOff;
				} else {
					on = medalBoxOn;
					off = medalBoxOff;
				}
				GUI.DrawTexture(rect, (level == selectedLevel) ? on : off);
				//medal icon
				if (scores[i].medal < 1 || scores[i].medal > 3) {
					if (GUI.Button(rect, string.Empty, string.Empty)) {
						selectedLevel = startLevel + i;
					}
				} else {
					if (GUI.Button(rect, medalTexture[scores[i].medal-1], string.Empty)) {
						selectedLevel = startLevel + i;
					}
				}
			} else {
				GUI.DrawTexture(rect, lockTexture);
			}
			
			string levelNumText;
			// Bonus levels have no number label.
			if (level >= 40) {
				levelNumText = string.Empty;
			} else {
				levelNumText = (level + 1).ToString();
			}
			// smallTextStyle is a shared asset, so the colour change for the selected slot must be
			// undone after its labels are drawn. Otherwise every later label would stay white.
			Color textColor = smallTextStyle.normal.textColor;
			if (level == selectedLevel) {
				smallTextStyle.normal.textColor = new Color(1, 1, 1, 1f);
			}
			
			// A best score is shown only when above zero, placed above the slot and below the
			// level number.
			if (scores[i].score > 0) {
				//best score value
				rect.width = width;
				rect.height = height;
				rect.x = Screen.width / 2 - width*5/2 + width * i;
				rect.y = yPos - height * .8f;
				GUI.Label(rect, "" + scores[i].score + "", smallTextStyle);
			}
			//level number
			rect.width = width;
			rect.height = height;
			rect.x = Screen.width / 2 - width*5/2 + width * i;
			rect.y = yPos - height * 1.3f;
			GUI.Label(rect, levelNumText, smallTextStyle);
			
			
			if (level == selectedLevel) {
				smallTextStyle.normal.textColor = textColor;
			}
		}
		
		// The left arrow is hidden on the first page.
		if (startLevel > 0) {
			rect.width = leftArrowStyle.normal.background.width * scaleFactor;
			rect.height = leftArrowStyle.normal.background.height * scaleFactor;
			rect.x = rectBackground.x + 32 * scaleFactor;
			rect.y = yPos - 16 * scaleFactor;
			// Returning ends this pass right after the page changes, so the remaining controls
			// draw on the next pass with the new scores.
			if (GUI.Button(rect, string.Empty, leftArrowStyle))
			{
				PreviousPage();
				return;
			}
		}
		//also page to the extra levels
		//which are from 40 to 42
		if (startLevel + levelPerPage < 43) {

			rect.width = rightArrowStyle.normal.background.width * scaleFactor;
			rect.height = rightArrowStyle.normal.background.height * scaleFactor;
			rect.x = rectBackground.x + rectBackground.width - rect.width - 32 * scaleFactor;
			rect.y = yPos - 16 * scaleFactor;
			if (GUI.Button(rect, string.Empty, rightArrowStyle))
			{
				NextPage();
				return;
			}
		}
		rect.x = rectBackground.x + rectBackground.width * .05f;
		rect.width = rectBackground.width * .4f;
		rect.y = rectBackground.y + rectBackground.height * .7f;
		rect.height = rectBackground.height * .1f;
		// Same save-and-restore of the shared style colour as above, here for the total score
		// label.
		Color prevStyleColor = smallTextStyle.normal.textColor;
		smallTextStyle.normal.textColor = new Color(1,1,1,1);
		GUI.Label (rect, LevelScore.GetTotalScore().ToString() + " pts total", smallTextStyle);
		smallTextStyle.normal.textColor =  prevStyleColor;
		
		
		//highscore button
		rect.width = highscoresButtonStyle.normal.background.width * scaleFactor;
		rect.height = highscoresButtonStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width - rect.width - 16 * scaleFactor;
		rect.y = rectBackground.y + rectBackground.height - rect.height * 1.5f - 8 * scaleFactor;
		
		if (GUI.Button(rect, "Highscores", highscoresButtonStyle)){
			Highscores.OpenHighscorePage();
		}
		if (DrawBackButton(rectBackground)) {
			screen = ScreenMenu.Main;
		}

		rect.width = goButtonStyle.normal.background.width * scaleFactor;
		rect.height = goButtonStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width - rect.width - 16 * scaleFactor;
		rect.y = rectBackground.y + rectBackground.height - rect.height / 2 - 8 * scaleFactor;
		// Go is drawn as a disabled texture until a slot is picked. The selection may be on
		// another page, and Go still starts it.
		if (selectedLevel >= 0) {
			if (GUI.Button(rect, string.Empty, goButtonStyle)) {
				if (selectedLevel >= 0) {
					loadingText.enabled = true;
					// Hands the chosen level to the game scene through a static field. The Loading
					// screen then replaces the menu while the scene loads in the background.
					Level.levelNumber =  selectedLevel;
					screen = ScreenMenu.Loading;
					PlaySound(sfxChooseLevel);
					Application.LoadLevelAsync("game");
				}
			}
		} else {
			GUI.DrawTexture(rect, goButtonDisabled);
		}
	}
	
	/// <summary>
	/// Moves forward one page without passing 43, the end of the bonus levels. For example, 35 + 5
	/// = 40, and 40 + 5 &gt; 43, so the start becomes 38. The last page overlaps the one before it.
	/// </summary>
	void NextPage() {
		int lastPageStart = 43;
		
		startLevel += levelPerPage;
		
		if (startLevel + levelPerPage > lastPageStart) {
			startLevel = lastPageStart - levelPerPage;
		}
		
		LoadScores();
		
		PlaySound(sfxDefault);
	}
	
	/// <summary>
	/// Moves back one page, stopping at 0. For example, 38 goes to 33, and 3 goes to 0.
	/// </summary>
	void PreviousPage() {
		startLevel -= levelPerPage;
		
		if (startLevel < 0) {
			startLevel = 0;
		}
		
		LoadScores();
		
		PlaySound(sfxDefault);
	}
	
	/// <summary>
	/// Refills the five cached scores for the current page. It must run after every change to
	/// startLevel, or the slots would show the old page's medals.
	/// </summary>
	void LoadScores() {
		int i;
		
		for (i = 0; i < levelPerPage; i++) {
			scores[i].Read(startLevel + i);
		}
	}
	
	void LoadSelectedLevel() {
		Application.LoadLevel ("game");
	}
	
	/// <summary>
	/// First of four help pages. Each one draws its picture over the background, shows arrows to
	/// its neighbours, and shows back and settings buttons. Back returns to the main screen.
	/// </summary>
	void HowToPlayScreen1(Rect rectBackground) {
		Rect rect = new Rect();
		
		titleTexture = titleHowToPlay;
		
		GUI.DrawTexture(rectBackground, howToPlayTexture1);
		
		rect.width = rightArrowStyle.normal.background.width * scaleFactor;
		rect.height = rightArrowStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width - rect.width - 8 * scaleFactor;
		rect.y = Screen.height / 2 - rect.height / 2;
		if (GUI.Button(rect, string.Empty, rightArrowStyle))
		{
			PlaySound(sfxDefault);
			screen = ScreenMenu.HowToPlay2;
		}
		
		if (DrawBackButton(rectBackground)) {
			screen = ScreenMenu.Main;
		}
		HowToPlaySettingsButton (rectBackground);
	}
	
	void HowToPlayScreen2(Rect rectBackground) {
		Rect rect = new Rect();
		
		titleTexture = titleHowToPlay;
		
		GUI.DrawTexture(rectBackground, howToPlayTexture2);
		
		rect.width = leftArrowStyle.normal.background.width * scaleFactor;
		rect.height = leftArrowStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + 8 * scaleFactor;
		rect.y = Screen.height / 2 - rect.height / 2;
		if (GUI.Button(rect, string.Empty, leftArrowStyle))
		{
			PlaySound(sfxDefault);
			screen = ScreenMenu.HowToPlay1;
		}
		
		rect.width = rightArrowStyle.normal.background.width * scaleFactor;
		rect.height = rightArrowStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width - rect.width - 8 * scaleFactor;
		rect.y = Screen.height / 2 - rect.height / 2;
		if (GUI.Button(rect, string.Empty, rightArrowStyle))
		{
			PlaySound(sfxDefault);
			screen = ScreenMenu.HowToPlay3;
		}
		
		if (DrawBackButton(rectBackground)) {
			screen = ScreenMenu.Main;
		}
		HowToPlaySettingsButton (rectBackground);
	}
	
	void HowToPlayScreen3(Rect rectBackground) {
		Rect rect = new Rect();
		
		titleTexture = titleHowToPlay;
		
		GUI.DrawTexture(rectBackground, howToPlayTexture3);
		
		rect.width = leftArrowStyle.normal.background.width * scaleFactor;
		rect.height = leftArrowStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + 8 * scaleFactor;
		rect.y = Screen.height / 2 - rect.height / 2;
		if (GUI.Button(rect, string.Empty, leftArrowStyle))
		{
			PlaySound(sfxDefault);
			screen = ScreenMenu.HowToPlay2;
		}
		
		rect.width = rightArrowStyle.normal.background.width * scaleFactor;
		rect.height = rightArrowStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width - rect.width - 8 * scaleFactor;
		rect.y = Screen.height / 2 - rect.height / 2;
		if (GUI.Button(rect, string.Empty, rightArrowStyle))
		{
			PlaySound(sfxDefault);
			screen = ScreenMenu.HowToPlay4;
		}
		
		if (DrawBackButton(rectBackground)) {
			screen = ScreenMenu.Main;
		}
		HowToPlaySettingsButton (rectBackground);
	}
	void HowToPlayScreen4(Rect rectBackground) {
		Rect rect = new Rect();
		
		titleTexture = titleHowToPlay;
		
		GUI.DrawTexture(rectBackground, howToPlayTexture4);
		
		rect.width = leftArrowStyle.normal.background.width * scaleFactor;
		rect.height = leftArrowStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + 8 * scaleFactor;
		rect.y = Screen.height / 2 - rect.height / 2;
		if (GUI.Button(rect, string.Empty, leftArrowStyle))
		{
			PlaySound(sfxDefault);
			screen = ScreenMenu.HowToPlay3;
		}
		
		if (DrawBackButton(rectBackground)) {
			screen = ScreenMenu.Main;
		}
		HowToPlaySettingsButton (rectBackground);
	}
	
	/// <summary>
	/// Sits in the bottom-right corner, the same spot as SettingsHowToPlayButton, so help and
	/// settings each link to the other. Preferences are loaded before the settings screen opens, so
	/// it shows stored values.
	/// </summary>
	void HowToPlaySettingsButton(Rect rectBackground) {
		Rect rect = new Rect();
		
		rect.width = settingsButtonStyle.normal.background.width * scaleFactor;
		rect.height = settingsButtonStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width - rect.width - 16 * scaleFactor;
		rect.y = rectBackground.y + rectBackground.height - rect.height / 2 - 8 * scaleFactor;
		if (GUI.Button(rect, string.Empty, settingsButtonStyle))
		{
			screen = ScreenMenu.SettingsControlMode;
			Level.LoadPreferences();
		}
	}
	/// <summary>
	/// Two buttons centred in the background, with the help button just above the vertical centre
	/// and settings just below. A return after a switch skips the rest of this pass. Back stores
	/// preferences before going to the main screen.
	/// </summary>
	void OptionsScreen(Rect rectBackground) {
		Rect rect = new Rect();
		
		float BUTTON_SPACING = 0f;
		
		titleTexture = titleOptions;
		
		rect.width = howToPlayButtonStyle.normal.background.width * scaleFactor;
		rect.height = howToPlayButtonStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width / 2f - rect.width / 2;
		rect.y = rectBackground.y + rectBackground.height/2f - rect.height - BUTTON_SPACING;
		if (GUI.Button(rect, string.Empty, howToPlayButtonStyle))
		{
			screen = ScreenMenu.HowToPlay1;
			return;
		}
		
		rect.width = settingsButtonStyle.normal.background.width * scaleFactor;
		rect.height = settingsButtonStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width / 2f - rect.width / 2;
		rect.y = rectBackground.y + rectBackground.height / 2f - BUTTON_SPACING;
		if (GUI.Button(rect, string.Empty, settingsButtonStyle))
		{
			screen = ScreenMenu.SettingsControlMode;
			Level.LoadPreferences();
			return;
		}
		
		if (DrawBackButton(rectBackground)) {
			Level.SavePreferences();
			screen = ScreenMenu.Main;
		}
	}
	
	
	/// <summary>
	/// Two toggle images, accelerometer on the left and touch on the right. Each shows its on-art
	/// when its mode is active. A click sets Player.accelControl and saves at once.
	/// </summary>
	void SettingsControlModeScreen(Rect rectBackground) {
		Rect rect = new Rect();
		
		titleTexture = titleSettings;
		
		
		GUI.DrawTexture(rectBackground, controlModeTexture);
		Texture2D modeTexture;
		
		if (Player.accelControl){
			modeTexture = accelModeOn;
		}else {
			modeTexture = accelModeOff;
		}
		rect.width = modeTexture.width * scaleFactor;
		rect.height = modeTexture.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width / 2f - rect.width - 24 * scaleFactor;
		rect.y = rectBackground.y + rectBackground.height / 2 - rect.height / 2;
		if (GUI.Button(rect, modeTexture, string.Empty)){
			Player.accelControl = true;
			Level.SavePreferences();
		}
		
		if(Player.accelControl){
			modeTexture = touchModeOff;
		}else {
			
			modeTexture = touchModeOn;
		}
		rect.width = modeTexture.width * scaleFactor;
		rect.height = modeTexture.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width / 2f + 24 * scaleFactor;
		rect.y = rectBackground.y + rectBackground.height / 2 - rect.height / 2;
		if (GUI.Button(rect, modeTexture, string.Empty)){
			Player.accelControl = false;
			Level.SavePreferences();
		}
		
		rect.width = rightArrowStyle.normal.background.width * scaleFactor;
		rect.height = rightArrowStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width - rect.width - 8 * scaleFactor;
		rect.y = Screen.height / 2 - rect.height / 2;
		if (GUI.Button(rect, string.Empty, rightArrowStyle))
		{
			PlaySound(sfxDefault);
			screen = ScreenMenu.SettingsAdjustments;
		}
		if (DrawBackButton(rectBackground)) {
			Level.SavePreferences();
			screen = ScreenMenu.Main;
		}
		SettingsHowToPlayButton(rectBackground);
	}
	
	
	/// <summary>
	/// The sliders write straight into static fields every pass: sensitivity 2..10, sound and music
	/// volume 0..1. Values are stored only on leaving by the left arrow, the back button (which
	/// goes to Options here) or the help button.
	/// </summary>
	void SettingsAdjustmentsScreen(Rect rectBackground) {
		Rect rect = new Rect();
		
		titleTexture = titleSettings;
		
		GUI.DrawTexture(rectBackground, adjustmentsTexture);
		
		//sensitivity
		rect.width = rectBackground.width * 0.65f;
		rect.height = 50 * scaleFactor;
		rect.x = Screen.width / 2 - rect.width / 2;
		rect.y = rectBackground.y + 175 * scaleFactor;
		// Positioned 175, 260 and 340 scaled pixels below the background's top, under the labels
		// in adjustmentsTexture.
		Player.accelSensitivity = GUI.HorizontalSlider(rect, Player.accelSensitivity, 2f, 10f, skin.horizontalSlider, skin.horizontalSliderThumb);
		
		//sfx
		rect.width = rectBackground.width * 0.65f;
		rect.height = 50 * scaleFactor;
		rect.x = Screen.width / 2 - rect.width / 2;
		rect.y = rectBackground.y + 260 * scaleFactor;
		Level.generalVolume = GUI.HorizontalSlider(rect, Level.generalVolume, 0f, 1f, skin.horizontalSlider, skin.horizontalSliderThumb);
		
		//music
		rect.width = rectBackground.width * 0.65f;
		rect.height = 50 * scaleFactor;
		rect.x = Screen.width / 2 - rect.width / 2;
		rect.y = rectBackground.y + 340 * scaleFactor;
		Level.musicVolume = GUI.HorizontalSlider(rect, Level.musicVolume, 0f, 1f, skin.horizontalSlider, skin.horizontalSliderThumb);
		
		rect.width = leftArrowStyle.normal.background.width * scaleFactor;
		rect.height = leftArrowStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + 8 * scaleFactor;
		rect.y = Screen.height / 2 - rect.height / 2;
		if (GUI.Button(rect, string.Empty, leftArrowStyle))
		{
			PlaySound(sfxDefault);
			Level.SavePreferences();
			screen = ScreenMenu.SettingsControlMode;
		}
		
		if(DrawBackButton(rectBackground)){
			Level.SavePreferences();
			screen = ScreenMenu.Options;
		}
		if(SettingsHowToPlayButton(rectBackground)){
			Level.SavePreferences();
		}
	}
	/// <summary>
	/// Continue opens the store address chosen for the platform in Start, then returns to the main
	/// screen.
	/// </summary>
	void FullVersionScreen(Rect rectBackground) {
		Rect rect = new Rect();
		
		titleTexture = titleFullVersion;
		
		GUI.DrawTexture(rectBackground, fullVersionTexture);
		
		rect.width = continueButtonStyle.normal.background.width * scaleFactor;
		rect.height = continueButtonStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width - rect.width - 16 * scaleFactor;
		rect.y = rectBackground.y + rectBackground.height - rect.height / 2 - 8 * scaleFactor;
		if (GUI.Button(rect, string.Empty, continueButtonStyle))
		{
			Application.OpenURL(fullVersionURL);
			screen = ScreenMenu.Main;
		}
		
		if (DrawBackButton(rectBackground)) {
			screen = ScreenMenu.Main;
		}
	}
	
	/// <summary>
	/// Draws the bottom-left back button and plays the back sound when clicked. It returns true for
	/// that pass only, and the caller picks where to go.
	/// </summary>
	bool DrawBackButton(Rect rectBackground) {
		Rect rect = new Rect();
		
		rect.width = menuButtonStyle.normal.background.width * scaleFactor;
		rect.height = menuButtonStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + 24 * scaleFactor;
		rect.y = rectBackground.y + rectBackground.height - rect.height / 2 - 8 * scaleFactor;
		if (GUI.Button(rect, string.Empty, menuButtonStyle))
		{
			PlaySound(sfxBackButton);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Switches to the first help page and stores preferences when clicked. It returns true so the
	/// caller can do its own follow-up.
	/// </summary>
	bool SettingsHowToPlayButton(Rect rectBackground) {
		Rect rect = new Rect();
		
		rect.width = howToPlayButtonStyle.normal.background.width * scaleFactor;
		rect.height = howToPlayButtonStyle.normal.background.height * scaleFactor;
		rect.x = rectBackground.x + rectBackground.width - rect.width - 16 * scaleFactor;
		rect.y = rectBackground.y + rectBackground.height - rect.height / 2 - 8 * scaleFactor;
		if (GUI.Button(rect, string.Empty, howToPlayButtonStyle))
		{
			screen = ScreenMenu.HowToPlay1;
			Level.SavePreferences();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Ten eggs on a circle 36 degrees apart, with a radius of a quarter of the smaller screen
	/// side. On 800x480 that is 120 pixels. The eggs are drawn at their texture size, not scaled.
	/// </summary>
	void LoadingScreen() {
		Rect rect = new Rect();
		
		int i;
		
		float angle;
		float radius;
		// Advances the highlight ten steps per second: Time.time*10 mod 10 gives 0..9.99, and
		// truncation gives the egg 0..9.
		int current = (int)((Time.time * 10) % 10);
		
		radius = Mathf.Min(Screen.width, Screen.height) * 0.25f;
		rect.width = eggSmall.width;
		rect.height = eggSmall.height;
		
		for (i = 0; i < 10; i++) {
			angle = (Mathf.PI * 2) / 10 * i;
			
			rect.x = Screen.width / 2 + Mathf.Cos(angle) * radius - eggSmall.width / 2;
			rect.y = Screen.height / 2 + Mathf.Sin(angle) * radius - eggSmall.height / 2;
			
			// Only the egg at index current uses the lit texture, so the highlight moves around
			// the ring.
			if ((i) != current) {
				GUI.DrawTexture(rect, eggSmallDisabled);
			} else {
				GUI.DrawTexture(rect, eggSmall);
			}
		}
	}
	/// <summary>
	/// Uses the single AudioSource on this object, so each new sound replaces the one playing.
	/// </summary>
	void PlaySound(AudioClip clip)
	{
		audio.clip = clip;
		audio.Play ();
	}
}
