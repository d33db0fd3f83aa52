using UnityEngine;

public class Level : MonoBehaviour {
	
	public enum GameStatus{
		Welcome,
		LevelStarted,
		RaceStarted,
		RaceWin,
		RaceLoose,
		RaceWinMenu,
		RaceLoseMenu,
		Pause,
		PauseOptions,
		PauseHowToPlay1,
		PauseHowToPlay2,
		PauseHowToPlay3,
		PauseHowToPlay4,
		PauseSettingsControlMode,
		PauseSettingsAdjustments,
	};
	
	public const int baseLevelCount = 10;
	
	const int raceOverScreenDelay = 3;
	const int tallyScreenDelay = 5;
	
	public const bool lite = false;
	public const int levelCount = 
		#if UNITY_EDITOR
		40;
		#else
		#if UNITY_ANDROID
		40;
		#else
		40;
		#endif
		#endif
		
	public const int extraBonusCount = 3;
	public const int maxLevel = levelCount - 1;
	
	public float itemGap = 1;

	public int numFrontSection = 1;			// number of sectors in the front
	public int numBackSection = 1;			// number of sectors in the back
	
	public int eelLevel = 3;
	public int frontalEelLevel = 4;
	public int birdLevel = 6;
	public int spinningSharkLevel = 9;
	public int facingSharkLevel = 7;
	public int loopingLevel = 5;
	public int jumpBoostLevel = 8;
	
	public static int bonusLevelNumber = 0;
	public static MainMenuGUI.ScreenMenu loadMenuIndex;
	public static int levelNumber = 0;
	public static Level instance;
	public InGameGUI gui;
	public int eggTotalCount;
	
	// Site objects
	public Transform mainCamera;
	public AsyncOperation loadingOperation = null;		// temp value for level loading
	public Transform trajectoryStartingPos;
	
	// PREFABS
	public LevelSection sectionPrefab;
	public Egg eggPrefab;
	public Trunk trunkPrefab;
	public SpinningShark spinningSharkPrefab;	
	public FacingShark facingSharkPrefab;
	public Island islandPrefab;
	public SpeedBoost speedBoostPrefab;
	public ExplosiveFish explosiveFishPrefab;
	public Eel eelPrefab;				
	public FrontalEel frontalEelPrefab;				
	public Bomb bombPrefab;
	public Looping loopingPrefab;
	public JumpRock jumpPrefab;
	public JumpBoost3 jumpBoost3prefab;
	public JumpBoost8 jumpBoost8prefab;
	public Rafter rafterPrefab;
	public RockObstacle rockObstaclePrefab;
	public TrunkOctopus octopusPrefab;
	public Mountain mountainPrefab;
	public EggFx eggFxPrefab;

	// Reference objects (prefab patterns)
	public GameObject patternSpawner;
	public GameObject refEgg;
	public GameObject refTrunk;
	public GameObject refOctopus;
	public GameObject refRock;
	public GameObject refBombFish;			// bomb fish prefab
	public GameObject refSpinnningShark;	// spinning shark prefab
	public GameObject refSlideBeam;			// slide beam prefab
	public Delimiter[] refDelimiters;		// delimiter prefab
	public GameObject refFinishLine;		// end of level stand
	
	public ObjectManager islandManager;
	public ObjectManager delimiterManager;
			
	public int jumpLevel = 0;
	
	// Level visual metrics
	public Material[] skyboxMaterials;
	public Color[] skyboxTintColors;
	
	public Material waterMaterial;
	public Color[] ambientLights;
	public Color[] waterColors;
	Color initialAmbientLight;
	
	// Bonus level
	public Material[] bonusStageSkyboxMaterials;
	public Color[] bonusStageAmbientLights;
	public Color[] bonusStageWaterColors;
	public Texture2D bonusStageWaterTexture;
	public Texture2D defaultWaterTexture;
	
	// Sounds
	public AudioSource sfxCountdown;
	public AudioSource sfxGo;
	public AudioSource sfxLastSeconds;
	public AudioSource sfxLoose;
	public AudioSource sfxApplause;
	public AudioSource[] sfxMedals;
	public AudioSource defaultAudioSource;
	public AudioSource sfxWrongWay;
	
	public AudioClip newRecordClip;
	public AudioClip newMedalClip;
	
	public AudioSource ambientSource;
	public AudioClip[] ambientClip;
	
	public AudioSource musicSource;

	public int sectionCount;
	
	// Sections
	LevelSection firstSection;
	LevelSection currentSection;		// The sector in wich the player is
	
	float levelLeftBound;				// borders of the level (for obstacles)
	float levelRightBound;
	
	// private arrays of prefabs objects
	Object[] itemArray;
	Object[] secondaryItemArray;
	
	public GameStatus gameStatus = GameStatus.Welcome;
	
	public float tGameStatusChange = 0;
	
	string scoreOwner = string.Empty;
	public int medal = 0;
	
	float tWrongWay = 0;
	
	bool gotScoreOwner = false;
	HighscorePosting highscorePosting;
	
	public static float musicVolume = 5;
	public static float generalVolume = 1.0f;	
	
	// Use this for initialization
	void Start () {

		// set time
		Time.timeScale = 1.0f;
		
		// remember level script instance
		instance = this;
		
		// reset loading 
		loadingOperation = null;
		
		gameStatus = GameStatus.Welcome;
		
		Application.targetFrameRate = 50;;
		
		// reset instance count
		LevelSection.instanceCount = 0;
		
		// create sections
		sectionCount = 5 + levelNumber/2;
		
		// reset egg spawner and island models
		EggSpawner.Reset();
		Island.Reset();
		
		if(levelNumber > maxLevel)
		{
			switch(levelNumber)
			{
				case levelCount:
					bonusLevelNumber = 1;
					levelNumber = 49;
					break;
				case levelCount+1:
					bonusLevelNumber = 2;
					levelNumber = 74;
					break;
				case levelCount+2:
					bonusLevelNumber = 3;
					levelNumber = 99;
					break;
			}			
		}
		
		
		LoadPreferences();
		
		AudioListener.volume = generalVolume;
		musicSource.volume = musicVolume;
		
				
		// create islands
		islandManager.Initialize(16);
		
		//create delimiters
		delimiterManager.model = refDelimiters[levelNumber%refDelimiters.Length];
		delimiterManager.Initialize(100);
		
		ambientSource.clip = ambientClip[levelNumber%ambientClip.Length];
		ambientSource.Play();
		
		// bonus stage
		if(levelNumber >= levelCount)
		{
			RenderSettings.fogColor = bonusStageAmbientLights[0];
			skyboxMaterials[levelNumber%skyboxMaterials.Length] = bonusStageSkyboxMaterials[0];
			waterColors[levelNumber%waterColors.Length] = bonusStageWaterColors[0];
			waterMaterial.mainTexture = bonusStageWaterTexture;
			
			RenderSettings.fog = true;
			RenderSettings.fogMode = FogMode.ExponentialSquared;
			RenderSettings.fogDensity = 0.11f+Mathf.Lerp(0,0.05f,(levelNumber-levelCount)/60.0f);
			
			Time.timeScale = 1.0f+(levelNumber/200.0f);
		}else{
			waterMaterial.mainTexture = defaultWaterTexture;
			Time.timeScale = 1.0f;
		}
		
		print("*********************** levelNumber = " + levelNumber);
		
		// render settings of lighting and skybox
		initialAmbientLight = ambientLights[levelNumber%ambientLights.Length];
		RenderSettings.ambientLight = initialAmbientLight;
		
		RenderSettings.skybox	= skyboxMaterials[levelNumber%skyboxMaterials.Length];
		RenderSettings.skybox.SetColor("_Tint", skyboxTintColors[levelNumber%skyboxTintColors.Length]);
		waterMaterial.color 	= waterColors[levelNumber%waterColors.Length];
		
		// no too dark please
		iPhoneSettings.screenCanDarken = false;
		
		// start level
		StartLevel();
	}
	
	void FixedUpdate (){
		
		switch(gameStatus)
		{
			// ACTIONS WHILE MENU IS ON
			case GameStatus.Welcome:
				
				break;
			
			// ACTION WHILE LEVEL IS STARTING		
			case GameStatus.LevelStarted:
				LevelStartingFixedUpdate();
				break;
			
			// ACTION WHEN RACE IS STARTED
			case GameStatus.RaceStarted:
				RaceFixedUpdate();
				break;
			
			case GameStatus.RaceWin:
			case GameStatus.RaceWinMenu:
				sfxApplause.volume = Mathf.Lerp(sfxApplause.volume, 0, 0.005f);
				break;
		}
	}
	void CreateInitialSections(){
		
		CreateItemArrays();
		
		// create first sections
		LevelSection section;
		Vector3 trajectoryStartingVector = trajectoryStartingPos == null ? Vector3.zero : trajectoryStartingPos.position;
		LevelSection.Reset(trajectoryStartingVector);
		
		LevelSection.SetItemArray(itemArray);
		LevelSection.SetSecondaryItemArray(secondaryItemArray);
		LevelSection.SetItemGap(itemGap);
		LevelSection.SetDelimiterGap(2.5f);
		LevelSection.SetColliderDistance(4.0f);
		LevelSection.SetDelimiterDistance(4.5f);
		
		section = Instantiate(sectionPrefab) as LevelSection;
		section.CreateEmpty(Mathf.Abs(trajectoryStartingVector.magnitude));
		firstSection = section;
		LevelSection lastSection = section;
		
		// behind
		for (int i = 0; i < numBackSection-1; i++) {
			section = Instantiate(sectionPrefab) as LevelSection;
			lastSection.nextSection = section;
			lastSection = section;
		}
		
		// ahead
		for (int i = 0; i < numFrontSection; i++) {
			section = Instantiate(sectionPrefab) as LevelSection;
			section.CreateTrajectory();
			lastSection.nextSection = section;
			lastSection = section;
		}
		
		// next section of the last section is null
		section.nextSection = null;
		
		// keep track of current section
		currentSection = firstSection;
	}
	
	void CreateItemArrays(){
		
		const int obstacleRockLevel = 1;
		int obsCursor;
		
		const int firstAreaSize = 120;
		const int obstacleBirdLevel = 2;
		itemArray = new Object[firstAreaSize];
		secondaryItemArray = new Object[firstAreaSize];
		
		// place empties to validate the array
		for (int i = 0; i < itemArray.Length; i++) {
			itemArray[i] = null;
		}
		
		for (int i = 0; i < itemArray.Length; i++) {
			secondaryItemArray[i] = null;
		}
		
		// seed the generator for level use
		Random.seed = levelNumber;
		
		obsCursor = 0;
		int eggCount = 20 + (Level.baseLevelCount/(levelNumber+1));
		
		for (int i = 0; i < eggCount; i++) {
			itemArray[i] = refEgg;
		}
		obsCursor += eggCount;
		
		// 1st half of remaining positions are trunks
		int trunkCount = (itemArray.Length-eggCount)/2;
		obsCursor = eggCount;
		for (int i = obsCursor; i < obsCursor+trunkCount; i++) {
			itemArray[i] = refTrunk;	
		}
		
		// 2nd half of remaining positions are octopus
		int octopusCount = itemArray.Length-eggCount-trunkCount;
		obsCursor = eggCount+trunkCount;
		for (int i = obsCursor; i < obsCursor+octopusCount; i++) {
			itemArray[i] = refOctopus;
		}

		// change to rocks for some trunks
		if(levelNumber >= obstacleRockLevel)
		{		
			int rockCount = (int) Mathf.Lerp(5, trunkCount*0.75f, (levelNumber - obstacleRockLevel)/10.0f);
			obsCursor = eggCount;
			for (int i = obsCursor; i < obsCursor+rockCount; i++) {
				itemArray[i] = refRock;	
			}
		}
		
		if(levelNumber >= obstacleBirdLevel)
		{
			// fake items
			int bombFishCount = (int) Mathf.Lerp(5, octopusCount*0.75f, (levelNumber - obstacleBirdLevel)/10.0f);
			obsCursor = eggCount+trunkCount;
			for (int i = obsCursor; i < obsCursor+bombFishCount; i++) {
				itemArray[i] = refBombFish;	
			}
		}
		
		// randomize the array
		for (int i = 0; i < itemArray.Length; i++) {
			
			// shuffle with another item
			int j = Random.Range(0, itemArray.Length);
			GameObject tempItem = itemArray[j] as GameObject;
			itemArray[j] = itemArray[i];
			itemArray[i] = tempItem;
		}
		
		// put spinning shark (after a while. closer to end of level)
		if(levelNumber >= spinningSharkLevel)
		{		
			int spinningSharkCount = (int) Mathf.Lerp(5, eggCount*0.75f, (levelNumber - spinningSharkLevel)/50.0f);

			// we want spinning sharks only on slots holding eggs
			for (int i = 0; i < spinningSharkCount; i++) {
				
				int j;
				do{
					// find a free egg slot
					j = Random.Range(0, itemArray.Length);
				}while(secondaryItemArray[j] != null || itemArray[j] != refEgg);
					
				secondaryItemArray[j] = refSpinnningShark;
			}	
		}	
	}
	
	#region

	void StartLevel(){
		
		gameStatus = GameStatus.LevelStarted;
		
		tGameStatusChange = Time.timeSinceLevelLoad + tallyScreenDelay;
		
		// start level screen
		gui.OnLevelStart();
		
		// disable gravity
		Player.instance.rigidbody.useGravity = false;
		Player.instance.transform.position = new Vector3(0, 0, -10);
		
		CreateInitialSections();
	}
	
	void LevelStartingFixedUpdate(){
		if(tGameStatusChange < Time.timeSinceLevelLoad)
		{
			gameStatus = GameStatus.RaceStarted;
			StartRace();
		}
	}
	
	void RaceFixedUpdate(){
		
		// sky color
		float rand;
		Color col = new Color(1, 1, 1, 1);
		if(Thunder.instanceCount > 0 || BigThunder.instanceCount > 0)
		{
			rand = 0.1f;
			col.r = col.g = col.b = rand;
			RenderSettings.skybox.SetColor("_Tint", col);
			
			rand = Random.Range(0.2f, 0.5f);
			col.r = col.g = col.b = rand;
			RenderSettings.ambientLight = col;
		}else{
			RenderSettings.ambientLight = initialAmbientLight;
			RenderSettings.skybox.SetColor("_Tint", skyboxTintColors[levelNumber%skyboxTintColors.Length]);
		}
		
		if(Player.instance.tornado.gameObject.active)
		{
			rand = 0.01f;
			col.r = col.g = col.b = rand;
			RenderSettings.skybox.SetColor("_Tint", col);			
		}
		
		SectionManagement();
	}
	
	void SectionManagement(){
		
		LevelSection section = currentSection.nextSection;
		while(section != null){
			if(Player.instance.transform.position.z > section.start.z){
				if(Player.instance.transform.position.z < section.end.z){
					if(section.id > currentSection.id){
						currentSection = section;					
						print("current section #"+section.id);
						NewSection();
					}					
				}
			}
			section = section.nextSection;
		}
	}
	
	void NewSection(){
		
		LevelSection section;
		LevelSection lastSection;
		LevelSection temp;
		
		lastSection = temp = firstSection;
		firstSection = firstSection.nextSection;
		
		// get close to the last chunk
		do{
			lastSection = lastSection.nextSection;
		}while(lastSection.nextSection != null);
		
		// the name says it all
		if(lastSection.id < sectionCount+numBackSection)
		{
			// create trajectory
			section = Instantiate(sectionPrefab) as LevelSection;
			section.CreateTrajectory();
			section.nextSection = null;
			lastSection.nextSection = section;
		}else{
			// create finish line
			GameObject wall = Instantiate(refFinishLine, 
				lastSection.end, 
				TrajectoryEngine.CreateRotation(TrajectoryEngine.trajectoryAngle + Mathf.PI/2.0f)) as GameObject;
		}
		Destroy(temp.gameObject);
		
		// remove all items on the sub trajectory
		Player.instance.subTrajectory = 0;
	}
	
	void StartRace(){
		
		sfxGo.Play();

		// start timing
		gui.OnRaceStart();
		Player.instance.OnRaceStart();
	}
	
	public void OnEggCaught(int eggCount){
		
	}
	
	// A bonus level's score and medal are stored after the levels (40 to 42), not at its course
	// number.
	int scoreLevel {
		get { return levelNumber < levelCount ? levelNumber : levelCount + bonusLevelNumber - 1; }
	}
	
	public void OnRaceWin(){
		
		// security
		if(gameStatus == GameStatus.RaceWin){
			return;
		}
		
		sfxApplause.Play();
		medal = Player.instance.lives;
		if(medal > 0)
		{
			sfxMedals[medal-1].Play();
		}
		
		Player.instance.ComputeLevelScore();
		
		gameStatus = GameStatus.RaceWin;
		
		gui.OnRaceWin();
		Player.instance.OnRaceWin();
		
		// create save score from progression
		int currentLevel = LevelScore.GetUnlockedLevel();
		
		LevelScore levelScore = new LevelScore();		
		levelScore.Read(scoreLevel);
		if(Player.instance.score > levelScore.score){
			NewRecord();
		}
		
		if(scoreLevel < levelCount +3)
		{
			if(medal > levelScore.medal){
				levelScore.medal = medal;
			}			
			
			levelScore.Write();
			
			if(levelNumber < levelCount){
				if(levelNumber == currentLevel){
					LevelScore.SetCurrentLevel(levelNumber+1);
				}
						
				int unlockedLevel = levelNumber+(baseLevelCount*Player.instance.lives);
				gui.DisplayUnlockedLevel(unlockedLevel);

				LevelScore.UnlockLevel(unlockedLevel);
			}
			
		}
		
		OnRaceOver();
	}

	void NewRecord(){
		defaultAudioSource.PlayOneShot(newRecordClip);
		gui.NewRecord("New record !");
	}
	
	public void OnRaceLoose(){
		
		// security
		if(gameStatus == GameStatus.RaceWin){
			return;
		}
		
		OnRaceOver();
		
		sfxLoose.Play();
		
		gameStatus = GameStatus.RaceLoose;
		
		gui.OnRaceLoose();
		Player.instance.OnRaceLoose();
	}
	
	void OnRaceOver(){
		OnRaceOver(true);
	}
	
	void OnRaceOver(bool gotoMenu){
		
		RenderSettings.ambientLight = initialAmbientLight;
		RenderSettings.skybox.SetColor("_Tint", skyboxTintColors[levelNumber%skyboxTintColors.Length]);
		
		// destroy all eggs
		Egg[] eggs = FindObjectsOfType(typeof(Egg)) as Egg[];
		for (int i = 0; i < eggs.Length; i++) {
			eggs[i].Dissapear();
		}
		
		// stop sound
		musicSource.Stop();
		
		if(gotoMenu){
			Invoke("RaceOverMenuScreen", raceOverScreenDelay);
		}
	}
	
	void RaceOverMenuScreen(){
		
		if(gameStatus == GameStatus.RaceWin){
			gameStatus = GameStatus.RaceWinMenu;
		}
		if(gameStatus == GameStatus.RaceLoose){
			gameStatus = GameStatus.RaceLoseMenu;
		}
		
		gui.OnRaceOverMenu();
		
		// activate scoreboard if necessary
		highscorePosting = new HighscorePosting(this, scoreLevel, Player.instance.score);		
		if(highscorePosting.newPost){
			Invoke("InitiateScorePostSequence", 5);
		}else{
			gui.EnableEndRaceMenu();
		}
	}
	
	void InitiateScorePostSequence(){
		this.StartCoroutine(highscorePosting.Post(()=>{
			gui.EnableEndRaceMenu();
		}));
	}
	
	#endregion level events
	
	#region load/save
		
	public void LoadLevel(){
		loadingOperation = Application.LoadLevelAsync("game");
	}
	
	public void LoadNextLevel(){
		if(levelNumber < maxLevel)
		{
			levelNumber++;
		}
		
		loadingOperation = Application.LoadLevelAsync("game");
	}
	
	public void LoadMenu(){
		loadMenuIndex = MainMenuGUI.ScreenMenu.Welcome;
		loadingOperation = Application.LoadLevelAsync("mainMenu");
	}
	
	public void LoadMenu(MainMenuGUI.ScreenMenu menuIndex){
		loadMenuIndex = menuIndex;
		loadingOperation = Application.LoadLevelAsync("mainMenu");
	}
	
	public static void SavePreferences(){
		
		PlayerPrefs.SetFloat("accelSensitivity", Player.accelSensitivity);
		PlayerPrefs.SetFloat("generalVolume", generalVolume);
		PlayerPrefs.SetFloat("musicVolume", musicVolume);
		PlayerPrefs.SetInt("accelControl", (Player.accelControl) ? 1 : 0);
	}
	
	public static void LoadPreferences(){
		// ACCEL SENSITIVITY
		Player.accelSensitivity = PlayerPrefs.GetFloat("accelSensitivity", -1);
		if(Player.accelSensitivity == -1)
		{
			Player.accelSensitivity = 5.0f;
		}
		
		// GENERAL VOLUME
		generalVolume = PlayerPrefs.GetFloat("generalVolume", -1);
		if(generalVolume == -1)
		{
			generalVolume = 1.0f;
		}
		
		// MUSIC VOLUME
		musicVolume = PlayerPrefs.GetFloat("musicVolume", -1);
		if(musicVolume == -1)
		{
			musicVolume = 0.5f;
		}
		
		// ACCEL CONTROL
		int acccelMode = PlayerPrefs.GetInt("accelControl", -1);
		if(acccelMode == -1)
		{
			Player.accelControl = true;	// default mode
		}else{
			Player.accelControl = acccelMode == 0 ? false : true;
		}
	}
	
	#endregion
}
