/*
 * Draws the race HUD each GUI pass by switching on Level.instance.gameStatus, and draws nothing
 * for statuses it does not list. Callers feed it through the On*, DisplayUnlockedLevel, NewRecord
 * and Enable methods, which only set message strings and flags that OnGUI reads. The race-over
 * screen appears in three stages: first the result messages, then the totals once OnRaceOverMenu
 * is called, then the buttons once EnableEndRaceMenu is called. OnLevelStart clears all of it, so
 * a retried or next level starts blank.
 */
using UnityEngine;

/// <summary>
/// The in-race screen, drawn from the level's game status: the level number and the count to the
/// start, then score, lives, eggs and power gauge (with touch controls on phones), the race result
/// and the end-of-race buttons.
/// </summary>
public class InGameGUI : MonoBehaviour {

	/// <summary>
	/// Indexed by medal - 1, so medal 1 is bronze and 3 is gold. Medal 0 shows nothing.
	/// </summary>
	static readonly string[] medalNames = { "bronze", "silver", "gold" };
	const float lineHeight = 40;
	const float buttonSize = 120;
	
	public GUIText guiDebug;
	
	/// <summary>
	/// These messages persist through every race-over status until OnLevelStart clears them.
	/// </summary>
	private string raceMessage = string.Empty;
	private string unlockedMessage = string.Empty;
	private string recordMessage = string.Empty;
	private bool raceOverMenu = false;
	private bool endRaceMenu = false;
	
	public void OnLevelStart(){
		raceMessage = unlockedMessage = recordMessage = string.Empty;
		raceOverMenu = endRaceMenu = false;
	}
	
	public void OnRaceStart(){
		
	}
	
	public void OnRaceWin(){
		raceMessage = "You win!";
	}
	
	public void OnRaceLoose(){
		raceMessage = "You lose!";
	}
	
	public void DisplayUnlockedLevel(int level){
		unlockedMessage = "Level " + (level+1) + " unlocked";
	}
	
	public void NewRecord(string text){
		recordMessage = text;
	}
	
	public void OnRaceOverMenu(){
		raceOverMenu = true;
	}
	
	public void EnableEndRaceMenu(){
		endRaceMenu = true;
	}
	
	void OnGUI(){
		// Statuses not listed here draw nothing.
		switch(Level.instance.gameStatus){
		case Level.GameStatus.LevelStarted:
			LevelStartScreen();
			break;
		case Level.GameStatus.RaceStarted:
			RaceScreen();
			break;
		case Level.GameStatus.RaceWin:
		case Level.GameStatus.RaceLoose:
		case Level.GameStatus.RaceWinMenu:
		// Win and loss, with or without the menu, share one screen, which works out on its own
		// whether the race was won.
		case Level.GameStatus.RaceLoseMenu:
			RaceOverScreen();
			break;
		}
	}
	
	/// <summary>
	/// Row i is a 400-wide line centred on the screen, starting a quarter of the way down. On an
	/// 800x600 screen, Line(2) is at x 200, y 230.
	/// </summary>
	Rect Line(int i){
		return new Rect(Screen.width/2 - 200, Screen.height/4 + i*lineHeight, 400, lineHeight);
	}
	
	void LevelStartScreen(){
		// A level number at or past levelCount is shown as a bonus level using bonusLevelNumber.
		if(Level.levelNumber >= Level.levelCount){
			GUI.Label(Line(0), "Bonus level " + Level.bonusLevelNumber);
		}else{
			GUI.Label(Line(0), "Level " + (Level.levelNumber+1));
		}
		// The countdown is rounded up to whole seconds before tGameStatusChange. With 2.3 s left
		// it shows 3.
		int count = Mathf.CeilToInt(Level.instance.tGameStatusChange - Time.timeSinceLevelLoad);
		GUI.Label(Line(1), count.ToString());
	}
	
	void RaceScreen(){
		Player player = Player.instance;
		
		GUI.Label(new Rect(10, 10, 300, lineHeight), "Score: " + player.score);
		GUI.Label(new Rect(10, 10 + lineHeight, 300, lineHeight), "Lives: " + player.lives);
		GUI.Label(new Rect(10, 10 + lineHeight*2, 300, lineHeight), "Eggs: " + player.eggsCaught + " / " + Level.instance.eggTotalCount);
		GUI.Label(new Rect(10, 10 + lineHeight*3, 300, lineHeight), "Power: " + player.gaugeLevel + " / 10");
		
		// The touch buttons are drawn only on Android and iPhone. Other platforms stop after the
		// four labels.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
			return;
		}
		
		float y = Screen.height - buttonSize;
		if(GUI.Button(new Rect(Screen.width - buttonSize*2, y, buttonSize, buttonSize), "Jump")){
			player.Jump();
		}
		if(GUI.Button(new Rect(Screen.width - buttonSize, y, buttonSize, buttonSize), "Power")){
			// A gauge of exactly 10 gives the tornado, and 5 to 9 gives thunder. Below 5 the
			// button does nothing.
			if(player.gaugeLevel == 10){
				player.CreateTornado();
			}else if(player.gaugeLevel >= 5){
				player.CreateThunder();
			}
		}
		if(!Player.accelControl){
			// RepeatButton is true on each frame it is held, and the flags are written every
			// frame, so releasing a button clears the turn.
			player.turningLeft = GUI.RepeatButton(new Rect(0, y, buttonSize, buttonSize), "Left");
			player.turningRight = GUI.RepeatButton(new Rect(buttonSize, y, buttonSize, buttonSize), "Right");
		}
	}
	
	void RaceOverScreen(){
		Player player = Player.instance;
		bool won = Level.instance.gameStatus == Level.GameStatus.RaceWin || Level.instance.gameStatus == Level.GameStatus.RaceWinMenu;
		
		GUI.Label(Line(0), raceMessage);
		GUI.Label(Line(1), unlockedMessage);
		GUI.Label(Line(2), recordMessage);
		
		// The totals wait for OnRaceOverMenu, and the buttons wait for EnableEndRaceMenu.
		if(!raceOverMenu){
			return;
		}
		
		GUI.Label(Line(3), "Score: " + player.score);
		GUI.Label(Line(4), "Time bonus: " + player.timeBonus);
		GUI.Label(Line(5), "Best egg streak: " + player.bestEggSequence);
		if(won && Level.instance.medal > 0){
			GUI.Label(Line(6), "Medal: " + medalNames[Level.instance.medal-1]);
		}
		
		if(!endRaceMenu){
			return;
		}
		
		// The buttons sit on row 8, each 120 wide and 140 apart.
		Rect r = Line(8);
		r.width = 120;
		if(GUI.Button(r, "Menu")){
			Level.instance.LoadMenu(MainMenuGUI.ScreenMenu.LevelSelection);
		}
		r.x += 140;
		if(GUI.Button(r, "Retry")){
			Level.instance.LoadLevel();
		}
		r.x += 140;
		// Because won is tested first, Next is drawn only after a win, and a loss leaves the third
		// slot empty.
		if(won && GUI.Button(r, "Next")){
			Level.instance.LoadNextLevel();
		}
	}
}
