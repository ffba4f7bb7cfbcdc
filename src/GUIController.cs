/*
 * Drives the menus and in-game overlay of a car game from one persistent object. It switches UI
 * panels on and off, slides each shown panel in from off screen, and sends the device back key to
 * a replaceable backAction delegate. GameManager events (game start, game end, continue, resume)
 * call in to show the in-game panel, the result summaries and the crash-continue flow, while UI
 * buttons call the public methods. Level entries are built once in Start from the children of
 * levelGrid and refreshed from GameManager's per-car unlock, score and star arrays. ShowVideoPanel
 * records currentRewardType and rewardValue, which RewardVideos and CloseVideoPanels later read to
 * grant or cancel a level, car or protection reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

/// <summary>
/// The first instance created keeps itself across scene loads, and any later copy destroys itself
/// in Awake.
/// </summary>
public class GUIController : SingletonBehaviour<GUIController>
{

	/// <summary>
	/// Chooses what ShowVideoPanel offers and what RewardVideos grants; rewardValue is read
	/// according to this type.
	/// </summary>
	public enum RewardType{
		LEVEL,
		CAR1,
		CAR2,
		PROTECTIONS
	}

	/// <summary>
	/// Its pixelSizeAdjustment turns screen pixels into UI units, so AnimatePanel can start a panel
	/// exactly one screen away.
	/// </summary>
	UIRoot uiRoot;
	/// <summary>
	/// One entry per child of levelGrid, sorted by child name so that entry i lines up with level
	/// index i in GameManager's arrays.
	/// </summary>
	List<Level> levels = new List<Level>();
	
	//panels
	public GameObject panelChooseRide;
	public GameObject panelChooseMode;
	public GameObject panelLevels;
	public GameObject panelSettings;
	public GameObject panelPause;
	public GameObject panelSummary;
	public GameObject panelSummaryFailed;
	public GameObject panelGame;
	public GameObject panelShop;
	public GameObject panelUnlockLevel;
	public GameObject panelAdNotAvailable;
	public GameObject panelContinue;
	public GameObject panelBuyContinue;
	public GameObject[] panelsHelp;
	public GameObject panelMoreGames;
	public GameObject panelFirstSteering;
	public GameObject panelVideoUnlockLevels;
	public GameObject panelVideoUnlockCars;
	public GameObject panelVideoAddProtection;
	public GameObject panelShopPaid;
	public GameObject panelVideoAddProtectionPaid;

	/// <summary>
	/// For LEVEL, rewardValue is the chosen level index minus one; for CAR1 it indexes unlockedCars
	/// and carLock; for PROTECTIONS it is the number of protections granted.
	/// </summary>
	public RewardType currentRewardType;
	public int rewardValue;

	public UILabel levelsToUnlock;
	public GameObject[] carLock;

	/// <summary>
	/// The panel that LeaveShop and LeaveSettings reopen; EnterChooseRide, EnterLevels, Pause,
	/// BackFromLevels and GameOver set it.
	/// </summary>
	GameObject currentMenu;
	/// <summary>
	/// Index into panelsHelp of the visible help page; the page buttons wrap it around both ends.
	/// </summary>
	int helpIdx;
	[HideInInspector]public bool multiplayerGame;

	public UILabel smallLevel; //small (top left corner) level indicator
	public UILabel bigLevel; //big (in the middle of the screen) level indicator

	//summary
	public UILabel summaryBestTime;
	public UILabel summaryTime;
	public UILabel summaryTargetTime;
	public UILabel summaryScore;
	public UILabel summaryLevel;
	public UISprite[] summaryStars;

	//summary
	public UILabel summaryFailedBestTime;
	public UILabel summaryFailedTargetTime;
	public UILabel summaryFailedLevel;

	//common
	public UILabel protectionsFromGameModeLabel;

	//leaderboard
	public UILabel[] worldRanks;

	//game
	public Transform levelGrid;
	[HideInInspector]public Timer timer;

	/// <summary>
	/// backAction is what the back key runs, and null makes the key do nothing. menuBackAction
	/// holds the previous backAction while the shop or settings panel is open, so leaving can put
	/// it back.
	/// </summary>
	delegate void VoidDelegate();
	VoidDelegate backAction;
	VoidDelegate menuBackAction;

	/// <summary>
	/// Tells CloseVideoNotAvailable whether to reopen the buy-continue panel or the unlock-level
	/// panel.
	/// </summary>
	bool adForContinue;

	public GameObject progressBar;
	public UISprite progressBarValue;
	public UILabel parkingSpeedLabel;
	public UILabel parkingEngineWarning;
	public UILabel parkingAcc;
	

	/// <summary>
	/// Static, so the flag outlives scene loads and a copy of this object placed in a later scene
	/// sees it already set.
	/// </summary>
	static bool menuCreated = false;

	void Awake()
	{
		// Event handlers are attached only on this first pass, so each GameManager event calls one
		// instance once.
		if (!menuCreated) {

			menuCreated = true;

			DontDestroyOnLoad (gameObject);
		
			_instance = this;

			//UIRoot uiroot is dependent on MonoBehaviours, we have to get it before fired awake is Singleton class so we need overide awake function
			uiRoot = GetComponent<UIRoot>();

			GameManager.OnGameStart += OnGameStart;
			GameManager.OnGameEnd += GameOver;
			GameManager.OnShowContinue += ShowContinue;
			GameManager.OnResumeFromContinue += ResumeFromContinue;
		} else {
			// Removes the duplicate at once, leaving the first instance as the only one wired to
			// GameManager's events.
			DestroyImmediate (gameObject);
		}

		
	}

	void Start()
	{
		// Every listed panel starts hidden; EnterChooseRide below then shows the first menu.
		DisableAll();

		// When the object starts with a game already running, the parking progress bar is hidden
		// until UpdateProgressBar shows it.
		if(GameManager.instance.inGame)
			DisableProgressBar();

		//prepare level selection grid		
		foreach(Transform child in levelGrid)
		{
			var level = new Level();

			level.parent = child.gameObject;
			// Each level button's second child must hold a "Label - score" label, a "Lock" object
			// and a "Stars" parent.
			level.score = child.GetChild(1).FindChild("Label - score").GetComponent<UILabel>();
			level.lockSprite = child.GetChild(1).FindChild("Lock").gameObject;
			foreach(Transform star in child.GetChild(1).FindChild("Stars"))
				level.stars.Add(star.GetComponent<UISprite>());
			// Stars are sorted by name so that star s is the (s+1)-th star lit in
			// PrepareLevelSelection.
			level.stars.Sort((UISprite x, UISprite y) => { return string.Compare(x.name,y.name); });

			levels.Add(level);
		}
		
		// Names compare character by character, so "Level 10" sorts before "Level 2"; names must
		// sort in level order for indices to match.
		levels.Sort((Level x, Level y) => { return string.Compare(x.parent.name,y.parent.name); });

		EnterChooseRide();

	}


	void AnimatePanel( GameObject panel )
	{
		// The panel needs a PanelAnimation component and a child named "Content"; only that child
		// is moved.
		var animation = panel.GetComponent<PanelAnimation>().animationDirection;
		
		//set panel outside of the screen
		var content = panel.transform.FindChild("Content");
		switch( animation )
		{
		case PanelAnimation.AnimationDirections.right:
			// A panel that slides in to the right starts one screen width to the left, and the
			// other directions mirror this.
			content.localPosition = new Vector3( - Screen.width*uiRoot.pixelSizeAdjustment,0,0 );
			break;
		case PanelAnimation.AnimationDirections.left:
			content.localPosition = new Vector3( Screen.width*uiRoot.pixelSizeAdjustment,0,0 );			
			break;
		case PanelAnimation.AnimationDirections.top:
			content.localPosition = new Vector3( 0, Screen.height*uiRoot.pixelSizeAdjustment ,0 );
			break;
		case PanelAnimation.AnimationDirections.down:
			content.localPosition = new Vector3( 0, -Screen.height*uiRoot.pixelSizeAdjustment,0 );
			break;
		}
		
		// The slide runs as a coroutine, so this method returns while the panel is still moving.
		StartCoroutine(ShowPanelAnimation(content));
	}


	/// <summary>
	/// Eases the content back to the origin with SmoothDamp (0.15 s smooth time) for about one
	/// second, then snaps it to zero. RealTime.deltaTime steps it, so it still moves while
	/// ShowContinue has Time.timeScale at zero.
	/// </summary>
	IEnumerator ShowPanelAnimation( Transform panel )
	{
		var time = 0.0f;

		var refVel = Vector3.zero;
		while( time <= 1 ) {
			panel.localPosition = Vector3.SmoothDamp(panel.localPosition, Vector3.zero, ref refVel, 0.15f, Mathf.Infinity, RealTime.deltaTime);
			
			time += RealTime.deltaTime;
			
			yield return 0;
		}
		
		panel.localPosition = Vector3.zero;
		
	}


	void Update()
	{
		// The device back key runs the action of the screen that is shown.
		if( Input.GetKeyDown(KeyCode.Escape) )
			Back();
	}

	void Back()
	{
		if( backAction != null )
			backAction();
	}


	/// <summary>
	/// The four video panels are checked for null because they may be left unassigned; the other
	/// panels listed here must be set.
	/// </summary>
	void DisableAll()
	{
		panelChooseMode.SetActive(false);
		panelChooseRide.SetActive(false);
		panelLevels.SetActive(false);
		panelSettings.SetActive(false);
		panelPause.SetActive(false);
		panelSummary.SetActive(false);
		panelSummaryFailed.SetActive(false);
		panelGame.SetActive(false);
		panelShop.SetActive(false);
		panelUnlockLevel.SetActive(false);
		panelAdNotAvailable.SetActive(false);
		panelContinue.SetActive(false);
		panelBuyContinue.SetActive(false);
		panelFirstSteering.SetActive(false);
		if(panelVideoAddProtectionPaid)
			panelVideoAddProtectionPaid.SetActive(false);
		if(panelVideoAddProtection)
			panelVideoAddProtection.SetActive(false);
		if(panelVideoUnlockCars)
			panelVideoUnlockCars.SetActive(false);
		if(panelVideoUnlockLevels)
			panelVideoUnlockLevels.SetActive(false);
	}


	/// <summary>
	/// Marks the first steering prompt as seen, then goes straight to level selection without
	/// showing the mode panel.
	/// </summary>
	public void EnterChooseMode()
	{
		SingletonBehaviour<AdsManager>.instance.HideBannerAd();

		if( !PlayerPrefsX.GetBool("FirstSteering") )
			PlayerPrefsX.SetBool("FirstSteering",true);
		
		EnterLevels();
	}


	public void EnterChooseRide()
	{
		SingletonBehaviour<AdsManager>.instance.HideBannerAd();

		DisableAll();
	
		panelChooseRide.SetActive(true);

		// carLock[i] belongs to car index i and is shown while that car is locked.
		for (var i = 0; i < carLock.Count (); i++) {
			carLock[i].SetActive(!GameManager.instance.IsCarUnlocked(i));
		}

		AnimatePanel(panelChooseRide);
		currentMenu = panelChooseRide;
		
		// On the first menu the back key quits the application.
		backAction = ()=>{
			Application.Quit();
		};
	}


	/// <summary>
	/// currentMenu is left unchanged here, so LeaveShop returns to the menu that was open before
	/// the shop.
	/// </summary>
	public void EnterShop()
	{
		DisableAll();
		
		panelShop.SetActive(true);
		HideRemoveAdsIfPaid();


		AnimatePanel(panelShop);

		menuBackAction = backAction;
		backAction = LeaveShop;
	}

	/// <summary>
	/// Unlike LeaveSettings, this hides only the shop panel before reopening currentMenu.
	/// </summary>
	public void LeaveShop(){
		panelShop.SetActive(false);
		currentMenu.SetActive(true);
		AnimatePanel(currentMenu);
		backAction = menuBackAction;
	}

	public void EnterSettings()
	{
		DisableAll();
		
		panelSettings.SetActive(true);

		AnimatePanel(panelSettings);

		menuBackAction = backAction;
		backAction = LeaveSettings;
	}

	public void LeaveSettings(){
		DisableAll();
		currentMenu.SetActive(true);
		AnimatePanel(currentMenu);
		backAction = menuBackAction;
	}


	public void EnterLevels()
	{
		SingletonBehaviour<AdsManager>.instance.HideBannerAd();
		    
		DisableAll();

		//update labels and sprites
		PrepareLevelSelection();

		panelLevels.SetActive(true);
		
		AnimatePanel(panelLevels);
		currentMenu = panelLevels;
		
		backAction = ()=> {BackFromLevels();};
	}


	/// <summary>
	/// Picks where back leads: during a running game, the pause panel; after a win or a loss, the
	/// matching summary; otherwise the ride selection, clearing the multiplayer flag on the way.
	/// </summary>
	public void BackFromLevels(){
		DisableAll();

		if(GameManager.instance.inGame){
			if(!GameManager.instance.gameEnded){
				currentMenu = panelPause;
				panelPause.SetActive(true);
				AnimatePanel(panelPause);
				backAction = Resume;
				
			}
			else if(GameManager.instance.win){
				currentMenu = panelSummary;
				panelSummary.SetActive(true);
				AnimatePanel(panelSummary);
			}
			else{
				currentMenu = panelSummaryFailed;
				panelSummaryFailed.SetActive(true);
				Debug.Log("line 305");
				AnimatePanel(panelSummaryFailed);
			}
		}
		else if (multiplayerGame) {
			EnterChooseRide();
			multiplayerGame = false;
		}
		else{
			EnterChooseRide();	
		}
	}

	public void SelectLevel()
	{
		// Cleared first, so the back key does nothing while the level starts or the unlock offer
		// is up.
		backAction = null;
		
		var button = UICamera.selectedObject;
		
		// The clicked button is matched to a level by its parent object, and its list index is the
		// level index.
		var level = levels.IndexOf(levels.FirstOrDefault( (i)=> {return i.parent == button;}));

		// A value of 1 means unlocked. In multiplayer only currentLevel is set and the game is not
		// started here.
		if( GameManager.instance.levelsUnlocked[GameManager.instance.selectedCar][level] == 1) {
			GameManager.instance.currentLevel = level;
			if( !multiplayerGame ) {
				panelLevels.SetActive(false);
				GameManager.instance.StartGame();
			}
		} else {
			ShowUnlockLevel(level);				
		}
	}

	public void NextLevel()
	{
		// The GamePass ad is requested before moving on, whether or not the next level is
		// unlocked.
		SingletonBehaviour<AdsManager>.instance.ShowAd( AdsManager.AdPlacement.GamePass );
		var level = 0;
		// Stays on the last level instead of running past it: with 20 levels and currentLevel 19,
		// level 19 is replayed.
		if( GameManager.instance.currentLevel < (GameManager.instance.levels -1)  )
			level = GameManager.instance.currentLevel + 1;
		else level = GameManager.instance.currentLevel;

		if( GameManager.instance.levelsUnlocked[GameManager.instance.selectedCar][level] == 1) {
			GameManager.instance.currentLevel = level;
			DisableAll();
			GameManager.instance.StartGame();
		} else {
			// A locked next level sends the player to level selection instead.
			EnterLevels();		
		}
	}


	void ShowUnlockLevel( int level )
	{
		// The LEVEL branch of ShowVideoPanel does not read rewardValue, so setting it afterwards
		// is enough.
		ShowVideoPanel( RewardType.LEVEL );
		
		if(levelsToUnlock)
			levelsToUnlock.text = level.ToString();
		
		// RewardVideos passes rewardValue+1 to UnlockLevel: for level index 5 this stores 4 and
		// unlocks index 5 again.
		rewardValue = level - 1;
	}


	public void CloseUnlockLevel()
	{
		panelUnlockLevel.SetActive(false);
		EnterLevels();
	}

	public void PrepareLevelSelection()
	{
		for(int i = 0; i < levels.Count; i++){

			// Locked entries only show the lock; their score label and stars are left as they
			// were.
			if(GameManager.instance.levelsUnlocked[GameManager.instance.selectedCar][i] == 1){
				
				//hide lock and unhide stars
				levels[i].lockSprite.SetActive(false);
				levels[i].score.text = GameManager.instance.levelScores[GameManager.instance.selectedCar][i].ToString();
				
				for(int s = 0; s < levels[i].stars.Count; s++){
					// Star s is lit when the stored star count exceeds s: with 2 stars out of 3,
					// stars 0 and 1 show and star 2 is hidden.
					if(GameManager.instance.levelStars[GameManager.instance.selectedCar][i] > s){
						levels[i].stars[s].enabled = true;
					}
					else{
						levels[i].stars[s].enabled = false;
					}
				}
				
			}
			else{ //unhide lock
				
				levels[i].lockSprite.SetActive(true);
			}
		}
	}



	public void Pause()
	{
		// The game is paused before the pause panel is shown.
		GameManager.instance.Pause();

		currentMenu = panelPause;

		panelGame.SetActive(false);
		panelPause.SetActive(true);
		AnimatePanel(panelPause);

		
		backAction = Resume;
		// Called after panelPause is activated, because GameObject.Find returns only active
		// objects.
		HideRemoveAdsIfPaid();
	}

	void HideRemoveAdsIfPaid () {
		// Hides the remove-ads button once GameManager reports that ads were removed.
		var g = GameObject.Find("Button - 1 Remove Ads");
		if(g && GameManager.instance.removeAds){
			g.SetActive(false);
		}
	}

	public void Resume()
	{
		GameManager.instance.Resume();
		
		panelPause.SetActive(false);
		panelGame.SetActive(true);
	
		// While the game runs again, the back key pauses it.
		backAction = ()=> {Pause();};
		
	}

	public void EndMultiplayerGame()
	{
		multiplayerGame = false;
		backAction = null;
	}

	/// <summary>
	/// Clearing inGame makes a later BackFromLevels go to ride selection instead of the pause or
	/// summary panels.
	/// </summary>
	public void LoadMainMenu()
	{
		backAction = null;
		
		GameManager.instance.inGame = false;
		DisableAll();
		EnterChooseRide();
	}

	public void Retry()
	{
		backAction = null;

		// During a running multiplayer game a retry is ignored, with backAction already cleared.
		if( GameManager.instance.inGame && multiplayerGame ) {
			return;
		}

		DisableAll();
		GameManager.instance.StartGame();
	}


	/// <summary>
	/// Handles GameManager.OnGameEnd. In multiplayer it only hides the panels and clears
	/// backAction, and in single player it fills the win or loss summary.
	/// </summary>
	public void GameOver(bool win)
	{

		DisableAll();
		backAction = null;

		if( multiplayerGame ) {
		} else {
		if(win){//if player won

			currentMenu = panelSummary;

			summaryScore.text = GameManager.instance.levelScores[GameManager.instance.selectedCar][GameManager.instance.currentLevel].ToString();
			// Times print as mm:ss from TimeSpan's Minutes and Seconds parts: 125.7 s gives
			// "02:05", and 3700 s gives "01:40" because hours are dropped.
			summaryBestTime.text = TimeSpan.FromSeconds( GameManager.instance.levelTimes[GameManager.instance.selectedCar][GameManager.instance.currentLevel] ).Minutes.ToString("00") 
				+ ":" + TimeSpan.FromSeconds(GameManager.instance.levelTimes[GameManager.instance.selectedCar][GameManager.instance.currentLevel]).Seconds.ToString("00");
			summaryTime.text = TimeSpan.FromSeconds( timer.guiTime ).Minutes.ToString("00") 
				+ ":" + TimeSpan.FromSeconds(timer.guiTime).Seconds.ToString("00");
			summaryTargetTime.text = TimeSpan.FromSeconds( GameManager.instance.targetTimes[GameManager.instance.currentLevel] ).Minutes.ToString("00") 
				+ ":" + TimeSpan.FromSeconds(GameManager.instance.targetTimes[GameManager.instance.currentLevel]).Seconds.ToString("00");
			
			// Level indices are zero-based, so index 0 shows as "MISSION 1".
			summaryLevel.text = "MISSION " + (GameManager.instance.currentLevel+1).ToString();
			
			//enable numbers of star
			foreach(var c in summaryStars)
				c.enabled = true;
			// All stars are lit first, then those from timer.score on are hidden: a score of 2
			// with three stars hides only the third.
			for(int i = timer.score; i < summaryStars.Length; i++)
				summaryStars[i].enabled = false;
			
			//show panel
			panelSummary.SetActive(true);
			AnimatePanel(panelSummary);
		} else {
				currentMenu = panelSummaryFailed;
		
				summaryFailedBestTime.text = TimeSpan.FromSeconds( GameManager.instance.levelTimes[GameManager.instance.selectedCar][GameManager.instance.currentLevel] ).Minutes.ToString("00") 
			+ ":" + TimeSpan.FromSeconds(GameManager.instance.levelTimes[GameManager.instance.selectedCar][GameManager.instance.currentLevel]).Seconds.ToString("00");
				summaryFailedTargetTime.text = TimeSpan.FromSeconds( GameManager.instance.targetTimes[GameManager.instance.currentLevel] ).Minutes.ToString("00") 
			+ ":" + TimeSpan.FromSeconds(GameManager.instance.targetTimes[GameManager.instance.currentLevel]).Seconds.ToString("00");
			
				summaryFailedLevel.text = "MISSION " + (GameManager.instance.currentLevel+1).ToString();
				
				//show panel
				panelSummaryFailed.SetActive(true);
				Debug.Log("line : 521");
				// On a loss the GameOver ad is requested before the failed summary slides in.
				SingletonBehaviour<AdsManager>.instance.ShowAd( AdsManager.AdPlacement.GameOver );
		
		
		
				AnimatePanel(panelSummaryFailed);
			}
		}
	}

	/// <summary>
	/// Shows the level in both labels, so currentLevel 4 reads "LEVEL 05". Invoke runs on scaled
	/// time, so a pause delays hiding the big label.
	/// </summary>
	void ShowLevel()
	{
		bigLevel.transform.parent.gameObject.SetActive(true);
		smallLevel.text = "LEVEL " + (GameManager.instance.currentLevel+1).ToString("00");
		bigLevel.text = "LEVEL " + (GameManager.instance.currentLevel+1).ToString("00");

		Invoke("DelayedLevelHide",2.5f);
	}

	void DelayedLevelHide()
	{
		bigLevel.transform.parent.gameObject.SetActive(false);
	} 

	/// <summary>
	/// Handles GameManager.OnGameStart: shows only the in-game panel and makes the back key pause
	/// the game.
	/// </summary>
	void OnGameStart(){
		DisableAll();
		ShowLevel();
		backAction = delegate{Pause();};
		panelGame.SetActive(true);
		
		DisableProgressBar();
	}


	public void RestorePruchases()
	{
		SingletonBehaviour<ShopController>.instance.RestorePurchases();
	}


	public void VideoNotAvailable(bool continueAd = false)
	{
		// Hides the buy-continue and unlock-level panels and records which one
		// CloseVideoNotAvailable should restore.
		adForContinue = continueAd;
		panelAdNotAvailable.SetActive(true);
		panelBuyContinue.SetActive(false);
		panelUnlockLevel.SetActive(false);
		backAction = CloseVideoNotAvailable;
	}
	
	public void CloseVideoNotAvailable()
	{
		panelAdNotAvailable.SetActive(false);
		if(adForContinue){
			backAction = CloseBuyProtections;
			panelBuyContinue.SetActive(true);
		}
		else{
			backAction = CloseUnlockLevel;
			panelUnlockLevel.SetActive(true);
		}
		adForContinue = false;
	}

	public void ShowMoreGames()
	{
	}
	
	public void CloseMoreGames()
	{
	}


	public void SharingReplay()
	{
		
	}
	
	public void ShowReplay()
	{
	}


	//continue
	public void ShowContinue()
	{	
		// Handles GameManager.OnShowContinue: the vehicle's sound stops and Time.timeScale goes to
		// zero while the player chooses.
		backAction = null;
		VehicleManager.instance.currentVehicle.SoundOff();
		Time.timeScale = 0.0f;

		// A stored count of -1, or a bought protection, shows as "unlimited".
		protectionsFromGameModeLabel.text = GameManager.instance.crashProtectionsFromMode == -1 || GameManager.instance.crashProtectionBought ? "unlimited" : GameManager.instance.crashProtectionsFromMode.ToString();

		// Baby mode and bought protection resume right away without showing any panel.
		if(GameManager.instance.selectedMode == GameManager.GameModes.baby || GameManager.instance.crashProtectionBought){
			GameManager.instance.ResumeFromContinue();
			return;
		}

		// With no protections left the protection video offer opens; otherwise the continue panel
		// shows and, if the count is positive, one is spent at once. With -1 the panel waits for
		// the player.
		if(GameManager.instance.crashProtectionsFromMode == 0 ){
			ShowVideoPanel(RewardType.PROTECTIONS);
		}
		else{
			panelGame.SetActive(false);
			panelContinue.SetActive(true);

			if(GameManager.instance.crashProtectionsFromMode > 0 )
				UseContinue();

			Debug.Log("line : 620");
			AnimatePanel(panelContinue);
		}
	}


	public void CancelContinue()
	{
		// Opens the protection video panel without a null check, unlike DisableAll.
		panelVideoAddProtection.SetActive(true);
	}


	/// <summary>
	/// Parameterless overload, so a button can end the game as a loss.
	/// </summary>
	public void GameOver ()
	{
		GameManager.instance.GameOver(false);
	}

	/// <summary>
	/// Order matters: baby mode and bought protection resume free; otherwise a positive count is
	/// spent, so 2 left becomes 1, is saved under "ProtectionFromMode" plus the mode, and the game
	/// resumes. Any other case offers the protection video.
	/// </summary>
	public void UseContinue()
	{
		if(GameManager.instance.selectedMode == GameManager.GameModes.baby || GameManager.instance.crashProtectionBought){
			GameManager.instance.ResumeFromContinue();
		}
		else if(GameManager.instance.crashProtectionsFromMode > 0){
			GameManager.instance.crashProtectionsFromMode--;
			PlayerPrefs.SetInt("ProtectionFromMode"+GameManager.instance.selectedMode,GameManager.instance.crashProtectionsFromMode);
			GameManager.instance.ResumeFromContinue();
		}
		else if(GameManager.instance.crashProtectionBought){ //from inapp
			GameManager.instance.ResumeFromContinue();
		}
		else{
			ShowBuyProtections();
		}
	}


	void ShowBuyProtections()
	{
		ShowVideoPanel(RewardType.PROTECTIONS);
	}

	public void CloseBuyProtections()
	{
		// Clears the back key, then returns to the continue panel and spends a protection if any
		// remain.
		backAction = null;

		panelBuyContinue.SetActive(false);
		panelContinue.SetActive(true);

		if(GameManager.instance.crashProtectionsFromMode > 0)
			UseContinue();

		Debug.Log("line : 664");
		AnimatePanel(panelContinue);
	}

	public void ShowAdForContinue()
	{
	}

	/// <summary>
	/// Handles GameManager.OnResumeFromContinue: the vehicle is stopped and reset before time runs
	/// again, and its sound comes back.
	/// </summary>
	public void ResumeFromContinue()
	{
		VehicleManager.instance.currentVehicle.Stop();
		VehicleManager.instance.currentVehicle.ResumeFromContinue();
		Time.timeScale = 1.0f;
		panelContinue.SetActive(false);
		panelBuyContinue.SetActive(false);	
		panelGame.SetActive(true);
		VehicleManager.instance.currentVehicle.SoundOn();
		backAction = delegate{Pause();};
	}
	
	public void OpenHelp()
	{
		// Help is opened from the pause panel, and back returns there.
		backAction = CloseHelp;
		
		panelPause.SetActive(false);
		// Help always opens on the first page.
		helpIdx = 0;
		panelsHelp[helpIdx].SetActive(true);
		AnimatePanel(panelsHelp[helpIdx]);
	}
	
	public void HelpNextPage()
	{
		panelsHelp[helpIdx].SetActive(false);
		// Wraps forward: with three pages, page 2 goes to page 0.
		helpIdx = helpIdx == panelsHelp.Length-1 ? 0 : helpIdx+1;
		panelsHelp[helpIdx].SetActive(true);
		AnimatePanel(panelsHelp[helpIdx]);
	}
	
	public void HelpPreviousPage()
	{
		panelsHelp[helpIdx].SetActive(false);
		// Wraps backward: with three pages, page 0 goes to page 2.
		helpIdx = helpIdx == 0 ? panelsHelp.Length-1 : helpIdx-1;
		panelsHelp[helpIdx].SetActive(true);
		AnimatePanel(panelsHelp[helpIdx]);
	}
	
	public void CloseHelp()
	{
		panelsHelp[helpIdx].SetActive(false);
		panelPause.SetActive(true);
		AnimatePanel(panelPause);
		backAction = delegate{Resume();};
	}
	
	public void SensitivityUp()
	{
		// Sensitivity stays within 0 to 10; presses past either end change nothing.
		if( GameManager.instance.settings.sensitivity < 10 )
			GameManager.instance.settings.sensitivity++;
		
		UpdateSensitivityGrid();
	}
	
	public void SensitivityDown()
	{
		if( GameManager.instance.settings.sensitivity > 0 )
			GameManager.instance.settings.sensitivity--;

		UpdateSensitivityGrid();
	}

	void UpdateSensitivityGrid()
	{

	}

	/// <summary>
	/// level is a fill fraction from 0 to 1, and the percentage is truncated, so 0.456 shows "45%".
	/// The engine warning shows whenever engineOn is true.
	/// </summary>
	public void UpdateProgressBar(float level, float currentSpeed, bool engineOn)
	{
		progressBar.SetActive(true);
		progressBarValue.fillAmount = level;
		
		parkingAcc.text = (int)(level*100) + "%";
		
		
		
		if(engineOn)
			parkingEngineWarning.enabled = true;
		else
			parkingEngineWarning.enabled = false;
		
	}
	
	public void DisableProgressBar()
	{
		progressBar.SetActive(false);
	}
	
	/// <summary>
	/// Writes the same rank into every world-rank label.
	/// </summary>
	public void UpdateRank(int rank)
	{
		foreach(var label in worldRanks){
			label.text = rank.ToString();
		}
	}
	
	public void OpenLeaderboards()
	{
		
	}
	
	
	public void SelectMultiplayerGame()
	{
		
	}

	void OnEnable() {
		Debug.Log("OnEnable");
	}

	void HandleonRVShowFailEvent(string obj) {
		new MobileNativeMessage( "NOT AVAILABLE", "Sorry, there are no videos to view in your location." );
	}

	void OnDisable() {
	}

	//handle all the event configured for Ad CallBack
	void RVInitSuccess(Dictionary<string,object> dict) {
		Debug.Log("RVInitSuccess");
	}

	void RVInitFail(string description ) {
		Debug.Log("RVInitFail " + description);
	}

	void RVNoMoreOffersEvent() {
		Debug.Log("RVNoMoreOffers");
	}

	/// <summary>
	/// Any credit grants the pending reward through RewardVideos, whatever the credit count.
	/// </summary>
	void RVAdCredited( int credits ) {
		Debug.Log("Rewarded the user with " + credits + " Credits");
		RewardVideos ();
	}

	void RVDidClose() {		
	}

	/// <summary>
	/// Closes the video offer. For protections, the offer reopens through CancelContinue while none
	/// are left and none were bought; every other reward type ends the current game as a loss, and
	/// a level offer also refreshes the level grid.
	/// </summary>
	public void CloseVideoPanels()
	{
	
		if(panelVideoUnlockCars){
			panelVideoUnlockCars.SetActive(false);
		}

		if(panelVideoAddProtection){
			panelVideoAddProtection.SetActive(false);
		}
		
		if(panelVideoUnlockLevels){
			panelVideoUnlockLevels.SetActive(false);
		}

		if(currentRewardType == RewardType.PROTECTIONS){
			// ad for protection from scene game
			if(GameManager.instance.crashProtectionsFromMode == 0 && !GameManager.instance.crashProtectionBought ) {
				CancelContinue ();
			}
		} else {
			GameManager.instance.GameOver(false);
		}
		if(currentRewardType == RewardType.LEVEL) {
			PrepareLevelSelection();	
		}
	}

	public void PlayVideo()
	{
		// The offer panel's countdown is stopped before the video starts.
		StopCountClock ();
		switch(currentRewardType)
		{
		case RewardType.CAR1:
			break;
		case RewardType.LEVEL:
			break;
		case RewardType.PROTECTIONS:
			break;
		}

	}

	public void ShowVideoPanel(RewardType type)
	{

		// Recorded first, because RewardVideos and CloseVideoPanels later branch on it.
		currentRewardType = type;

		switch(type)
		{
		case RewardType.CAR1:
			SingletonBehaviour<AdsManager>.instance.ShowAd( AdsManager.AdPlacement.RewardUnlockCar1 );
			break;
		case RewardType.CAR2:
			SingletonBehaviour<AdsManager>.instance.ShowAd( AdsManager.AdPlacement.RewardUnlockCar2 );
			break;
		case RewardType.LEVEL:
			// A level unlock is offered as the in-app unlockLevel product instead of an ad.
			new ShopButtons(){product = PluginsConfiguration.ShopItems.unlockLevel}.PromtProduct();
			break;
		case RewardType.PROTECTIONS:
			// A video gives the pack of 3 that the protection item's description names.
			rewardValue = 3;
			// Shows the protection video panel.
			CancelContinue();
			break;
		};
	}

	//handle the event of what happened when the ad client click view button
	void RewardVideos()
	{

		// Grants the reward recorded by ShowVideoPanel, using rewardValue as described on that
		// field.
		switch (currentRewardType) {
		case RewardType.LEVEL:
			//reward a level
			GameManager.instance.UnlockLevel(rewardValue+1);
			panelVideoUnlockLevels.SetActive(false);
			if(!panelLevels.activeSelf){
				NextLevel();	
			}
			PrepareLevelSelection ();
			break;
		case RewardType.CAR1:
			//reward the user a car
			GameManager.instance.unlockedCars[rewardValue] = 1;
			PlayerPrefsX.SetIntArray("UnlockedCars",GameManager.instance.unlockedCars);
			panelVideoUnlockCars.SetActive(false);
			carLock[rewardValue].SetActive(false);
			break;
		case RewardType.PROTECTIONS:
			//free protection for current game mode
			GameManager.instance.crashProtectionsFromMode = rewardValue;
			protectionsFromGameModeLabel.text = GameManager.instance.crashProtectionsFromMode == -1 || GameManager.instance.crashProtectionBought ? "unlimited" : GameManager.instance.crashProtectionsFromMode.ToString();
			PlayerPrefs.SetInt("ProtectionFromMode"+GameManager.instance.selectedMode,	GameManager.instance.crashProtectionsFromMode);
			panelVideoAddProtection.SetActive(false);
			if(GameManager.instance.crashProtectionsFromMode > 0 )
				UseContinue();
			Debug.Log("line : 987");
			break;
		}
	}

	public void StopCountClock()
	{
		// Only acts while the protection panel is shown; GameObject.Find then looks up the active
		// "Clock" object and sends it StopCount.
		if (panelVideoAddProtection == null) {
			return;
		}
		if (panelVideoAddProtection.activeSelf ) {
			var clock = GameObject.Find("Clock");
			
			clock.SendMessage("StopCount");
		}
	}

	/// <summary>
	/// UI parts of one level button in the selection grid, filled in Start.
	/// </summary>
	internal class Level{
		public GameObject parent;
		public GameObject lockSprite;
		public UILabel score;
		public List<UISprite> stars = new List<UISprite>();
	}
}
