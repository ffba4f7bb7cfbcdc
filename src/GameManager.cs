/*
 * Persistent game singleton that loads and saves progress per car (unlocked levels, best stars,
 * scores and times) and unlocked modes and cars in player prefs, owns the music and win sounds,
 * and drives the game cycle. StartGame activates only the current level, sets crash protections by
 * mode, starts the vehicles and then raises OnGameStart. GameOver waits a delay that depends on
 * the vehicle, freezes time, saves a win and raises OnGameEnd. Other objects react through its
 * static events, and continue screens pass through ShowContinue and ResumeFromContinue.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : SingletonBehaviour<GameManager>
{
	public GameModes selectedMode;
	public int selectedCar;
	[HideInInspector]
	public bool win = false;
	public int currentLevel = 0;
	[HideInInspector]
	public int[][] levelsUnlocked;
	[HideInInspector]
	public int[][] levelScores;
	[HideInInspector]
	public int[][] levelStars;
	[HideInInspector]
	public float[][] levelTimes;
	[HideInInspector]
	public bool[] modesUnlocked;
	public int[] unlockedCars;
	public float[] targetTimes;

	/// <summary>
	/// Sets the length used to read each saved per-car level array in Awake.
	/// </summary>
	private int _levels = 12;
	
	[HideInInspector]
	public bool everythingSet = false;
	
	/// <summary>
	/// Each event starts as an empty delegate, so raising it with no subscribers does not throw.
	/// </summary>
	public static System.Action OnGameStart = delegate{};
	public static System.Action<bool> OnGameEnd = delegate{};
	public static System.Action OnPause = delegate{};
	public static System.Action OnResume = delegate{};
	public static System.Action OnShowContinue = delegate{};
	public static System.Action OnResumeFromContinue = delegate{};
	
	public int levels{ get{ return _levels; } }
	
	public bool inGame = false;
	public bool gameEnded = false;
	
	[HideInInspector]
	public GameSettings settings;
	
	public AudioClip musicSound;
	public AudioClip winSound;
	
	[Range(0f, 1f)]
	public float musicVolumeMenu = 1f;
	[Range(0f, 1f)]
	public float musicVolumeInGame = 1f;
	
	private AudioSource musicSource;
	private AudioSource winSoundSource;
	
	public int crashProtectionsFromMode;
	[HideInInspector]
	public List<GameObject> gameLevels = new List<GameObject>();
	
	public Transform levelsContainer;

	public bool runFromLevel = false;
	
	
	public bool removeAds
	{
		get{ return PlayerPrefsX.GetBool("RemoveAds"); }
		set{ PlayerPrefsX.SetBool("RemoveAds", value); }
	}
	
	public bool crashProtectionBought
	{
		get{ return PlayerPrefsX.GetBool("CrashProtectionBought"); }
		set{ PlayerPrefsX.SetBool("CrashProtectionBought", value); }
	}
	/// <summary>
	/// Static, so it outlives scene loads and records that a first instance already took the
	/// singleton role.
	/// </summary>
	private static bool objCreated = false;
	
	private int gameOverCount = 0;
	/// <summary>
	/// Lets ShowContinue raise the continue screen only once, until ResumeFromContinue, GameOver or
	/// StartGame clears it.
	/// </summary>
	private bool continueShown = false;
	
	private void Awake()
	{
		// The first instance becomes the singleton and survives scene loads; any later copy
		// destroys itself at once, so saved state is never loaded twice.
		if(!objCreated)
		{
			objCreated = true;
			_instance = this;
			
			DontDestroyOnLoad(instance);
			
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			settings = new GameSettings();
			settings.Init();
			
			modesUnlocked = PlayerPrefsX.GetBoolArray("ModesUnlocked", false, 3);
			
			levelsUnlocked = new int[3][];
			levelsUnlocked[0] = PlayerPrefsX.GetIntArray("LevelsUnlockedCar0", 0, levels);
			// Level 0 is forced open for every car, even when nothing is saved.
			levelsUnlocked[0][0] = 1;
			levelsUnlocked[1] = PlayerPrefsX.GetIntArray("LevelsUnlockedCar1", 0, levels);
			levelsUnlocked[1][0] = 1;
			levelsUnlocked[2] = PlayerPrefsX.GetIntArray("LevelsUnlockedCar2", 0, levels);
			levelsUnlocked[2][0] = 1;
			
			levelScores = new int[3][];
			levelScores[0] = PlayerPrefsX.GetIntArray("LevelScoresCar0", 0, levels);
			levelScores[1] = PlayerPrefsX.GetIntArray("LevelScoresCar1", 0, levels);
			levelScores[2] = PlayerPrefsX.GetIntArray("LevelScoresCar2", 0, levels);
			
			levelStars = new int[3][];
			levelStars[0] = PlayerPrefsX.GetIntArray("LevelStarsCar0", 0, levels);
			levelStars[1] = PlayerPrefsX.GetIntArray("LevelStarsCar1", 0, levels);
			levelStars[2] = PlayerPrefsX.GetIntArray("LevelStarsCar2", 0, levels);
			
			levelTimes = new float[3][];
			levelTimes[0] = PlayerPrefsX.GetFloatArray("LevelTimesCar0", 0.0f, levels);
			levelTimes[1] = PlayerPrefsX.GetFloatArray("LevelTimesCar1", 0.0f, levels);
			levelTimes[2] = PlayerPrefsX.GetFloatArray("LevelTimesCar2", 0.0f, levels);
			
			
			unlockedCars = PlayerPrefsX.GetIntArray("UnlockedCars", 0, 3);
			// Car 0 is always unlocked; the saved unlocks of cars 1 and 2 are kept.
			unlockedCars[0] = 1;
			
			inGame = false;
			
			// The levels are the container's children, hidden here and sorted by name, so an index
			// in gameLevels, and thus currentLevel, follows name order rather than hierarchy
			// order.
			foreach(Transform t in levelsContainer)
			{
				gameLevels.Add(t.gameObject);
				t.gameObject.SetActive(false);
			}
			gameLevels.Sort(delegate(GameObject x, GameObject y) {
							return string.Compare(x.name, y.name);
						});
			
			everythingSet = true;
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}
	
	private void Start()
	{
		if(musicSound != null)
		{
			musicSource = gameObject.AddComponent<AudioSource>();
			musicSource.clip = musicSound;
			musicSource.mute = settings.muteMusic;
			musicSource.loop = true;
			musicSource.volume = musicVolumeMenu;
			musicSource.Play();
		}
		
		if(winSound != null)
		{
			winSoundSource = gameObject.AddComponent<AudioSource>();
			winSoundSource.playOnAwake = false;
			winSoundSource.clip = winSound;
			winSoundSource.mute = settings.muteFX;
		}

		if(runFromLevel)
		{
			StartGame();
		}
	}
	
	public void MusicOff()
	{
		if(musicSource != null)
		{
			musicSource.mute = true;
		}
	}
	
	public void MusicOn()
	{
		if(musicSource != null)
		{
			musicSource.mute = settings.muteMusic;
		}
	}
	
	public void UnlockCar(int n)
	{
		// n must index unlockedCars; the whole array is saved after each change.
		unlockedCars[n] = 1;
		PlayerPrefsX.SetIntArray("UnlockedCars", unlockedCars);
	}
	
	public void UnlockAllCars()
	{
		for(int i = 0; i < unlockedCars.Length; i++)
		{
			UnlockCar(i);
		}
	}
	
	public bool IsCarUnlocked(int n)
	{
		return unlockedCars[n] == 1;
	}
	
	public void UnlockMode(GameModes mode)
	{
		switch(mode)
		{
		case GameModes.baby:
			modesUnlocked[0] = true;
			break;
		case GameModes.kids:
			modesUnlocked[1] = true;
			break;
		case GameModes.fun:
			modesUnlocked[2] = true;
			break;
		}
		
		PlayerPrefsX.SetBoolArray("ModesUnlocked", modesUnlocked);
	}
	
	public bool IsModeUnlocked(GameModes mode)
	{
		// Re-reads the saved flags on every call, so the answer follows player prefs. Normal mode
		// is always open.
		modesUnlocked = PlayerPrefsX.GetBoolArray("ModesUnlocked", false, 3);
		
		switch(mode)
		{
		case GameModes.normal:
			return true;
		case GameModes.baby:
			return modesUnlocked[0];
		case GameModes.kids:
			return modesUnlocked[1];
		case GameModes.fun:
			return modesUnlocked[2];
		}
		
		return false;
	}
	
	public void Pause()
	{
		// Steering and engine sound stop and listeners run before time freezes; Resume restores
		// time before its listeners run.
		TouchSteering.instance.enabled = false;
		SingletonBehaviour<VehicleManager>.instance.currentVehicle.SoundOff();
		
		OnPause();
		Time.timeScale = 0f;
	}
	
	public void Resume()
	{
		TouchSteering.instance.enabled = true;
		SingletonBehaviour<VehicleManager>.instance.currentVehicle.SoundOn();
		
		Time.timeScale = 1f;
		OnResume();
	}
	
	public void UnlockLevel(int level)
	{
		// Unlocks the level for the selected car only.
		levelsUnlocked[selectedCar][level] = 1;
		PlayerPrefsX.SetIntArray("LevelsUnlockedCar" + selectedCar, levelsUnlocked[selectedCar]);
	}
	
	public void UnlockAllLevels()
	{
		for(int i = 0; i < levelsUnlocked.Length; i++)
		{
			for(int j = 0; j < levelsUnlocked[i].Length; j++)
			{
				levelsUnlocked[i][j] = 1;
			}
			
			PlayerPrefsX.SetIntArray("LevelsUnlockedCar" + i, levelsUnlocked[i]);
		}
	}
	
	public void SaveWonLevel(Timer timer)
	{
		// Opens the next level only if one exists and it is still locked, so a replay does not
		// save needlessly.
		if(currentLevel < levelsUnlocked[selectedCar].Length - 1 && levelsUnlocked[selectedCar][currentLevel + 1] == 0)
		{
			levelsUnlocked[selectedCar][currentLevel + 1] = 1;
			PlayerPrefsX.SetIntArray("LevelsUnlockedCar" + selectedCar, levelsUnlocked[selectedCar]);
		}
		
		if(levelStars[selectedCar][currentLevel] < timer.score)
		{
			levelStars[selectedCar][currentLevel] = timer.score;
			PlayerPrefsX.SetIntArray("LevelStarsCar" + selectedCar, levelStars[selectedCar]);
		}
		
		// Score rewards both stars and speed: score 3 with guiTime 40 gives 3 × 960 = 2880.
		if(levelScores[selectedCar][currentLevel] < timer.score * (1000f - timer.guiTime))
		{
			levelScores[selectedCar][currentLevel] = (int)(timer.score * (1000f - timer.guiTime));
			PlayerPrefsX.SetIntArray("LevelScoresCar" + selectedCar, levelScores[selectedCar]);
		}
		
		// A stored 0 means no time yet, so the first win always records; after that only a faster
		// time replaces it.
		if(levelTimes[selectedCar][currentLevel] > timer.guiTime || levelTimes[selectedCar][currentLevel] == 0f)
		{
			levelTimes[selectedCar][currentLevel] = timer.guiTime;
			PlayerPrefsX.SetFloatArray("LevelTimesCar" + selectedCar, levelTimes[selectedCar]);
		}
	}
	
	/// <summary>
	/// Sums the best scores of every car and level.
	/// </summary>
	private int TotalScore()
	{
		int totalScore = 0;
		
		for(int i = 0; i < levelScores.Length; i++)
		{
			for(int j = 0; j < levelScores[i].Length; j++)
			{
				totalScore += levelScores[i][j];
			}
		}
		
		return totalScore;
	}

	/// <summary>
	/// Applies the current settings.muteMusic to the music source, the same as MusicOn.
	/// </summary>
	public void MusicToggle()
	{
		if(musicSource != null)
		{
			musicSource.mute = settings.muteMusic;
		}
	}
	
	public void GameOver(bool win)
	{
		// The gameEnded flag makes repeated calls within one game do nothing; StartGame resets it.
		if(!gameEnded)
		{
			gameEnded = true;
			
			// A winning plane waits 2.4 seconds with steering off and a winning chopper 0.55
			// seconds before the end screen; every other case ends at once.
			if(win && SingletonBehaviour<VehicleManager>.instance.vehicleType == VehicleManager.VehicleTypes.planes)
			{
				TouchSteering.instance.enabled = false;
				StartCoroutine(GameOver(win, 2.4f));
			}
			else if(win && SingletonBehaviour<VehicleManager>.instance.vehicleType == VehicleManager.VehicleTypes.choppers)
			{
				StartCoroutine(GameOver(win, 0.55f));
			}
			else
			{
				StartCoroutine(GameOver(win, 0f));
			}
		}
	}
	
	IEnumerator GameOver(bool win, float delay)
	{
		// WaitForSeconds runs on scaled time, so the delay passes before timeScale is set to 0
		// below.
		yield return new WaitForSeconds(delay);
		
		Time.timeScale = 0f;
		
		this.win = win;
		
		continueShown = false;
		
		inGame = false;
		
		if(win)
		{
			if(winSound != null && !settings.muteFX)
			{
				winSoundSource.Play();
			}
			
			// Saves before OnGameEnd, so listeners see the updated stars, scores and times.
			SaveWonLevel(SingletonBehaviour<GUIController>.instance.timer);
		}
		
		SingletonBehaviour<VehicleManager>.instance.currentVehicle.SoundOff();
		
		if(!SingletonBehaviour<GUIController>.instance.multiplayerGame)
		{
			gameOverCount++;
		}
		
		OnGameEnd(win);
	}
	
	public void StartGame()
	{
		SingletonBehaviour<AdsManager>.instance.HideBannerAd();
		
		win = false;
		gameEnded = false;
		continueShown = false;
		
		Time.timeScale = 1f;
		// Restores the time scale and physics step, since a pause or the previous game's end
		// leaves time frozen.
		Time.fixedDeltaTime = 0.02f;
		
		for(int i = 0; i < gameLevels.Count; i++)
		{
			// Only the current level is active, with its children and every checkpoint and its
			// first child switched on. ParkingArea's OnGameStart finds checkpoints by tag, which
			// only finds active objects, and then hides all but the first.
			if(i == currentLevel)
			{
				gameLevels[i].SetActive(true);
				
				foreach(Transform t in gameLevels[i].transform)
				{
					t.gameObject.SetActive(true);
				}
				
				//Init checkpoints
				
				foreach(Transform checkpoint in gameLevels[i].transform.Find("Checkpoints"))
				{
					checkpoint.gameObject.SetActive(true);
					checkpoint.GetChild(0).gameObject.SetActive(true);
				}
			}
			else
			{
				gameLevels[i].SetActive(false);
			}
		}
		
		// Fun and kids modes reuse a saved protection count or else start at 15 and 20; baby gets
		// -1 and normal 0. The key ends in the enum name, for example ProtectionFromModefun, and
		// the value is saved back on each start.
		if(selectedMode == GameModes.fun)
		{
			crashProtectionsFromMode = PlayerPrefs.HasKey("ProtectionFromMode" + selectedMode) ? PlayerPrefs.GetInt("ProtectionFromMode" + selectedMode) : 15;
		}
		
		if(selectedMode == GameModes.kids)
		{
			crashProtectionsFromMode = PlayerPrefs.HasKey("ProtectionFromMode" + selectedMode) ? PlayerPrefs.GetInt("ProtectionFromMode" + selectedMode) : 20;
		}
		
		if(selectedMode == GameModes.baby)
		{
			crashProtectionsFromMode = -1;
		}
		
		if(selectedMode == GameModes.normal)
		{
			crashProtectionsFromMode = 0;
		}
		
		PlayerPrefs.SetInt("ProtectionFromMode" + selectedMode, crashProtectionsFromMode);
		
		
		// Music switches to the in-game volume and restarts from the beginning.
		if(musicSource != null)
		{
			musicSource.volume = musicVolumeInGame;
			
			musicSource.Stop();
			musicSource.Play();
		}
		
		inGame = true;
		
		// VehicleManager starts before OnGameStart is raised, because ParkingArea's handler reads
		// currentVehicle.
		SingletonBehaviour<VehicleManager>.instance.StartGame();
		
		OnGameStart();
	}

	public void ShowContinue(bool instantly = false)
	{
		if(!continueShown)
		{
			continueShown = true;
			
			// Unless instantly is true, planes and choppers show the crash camera for 2.4 seconds
			// before the continue screen.
			if(instantly)
			{
				InnerShowContinue();
			}
			else if(SingletonBehaviour<VehicleManager>.instance.vehicleType == VehicleManager.VehicleTypes.planes
			   || SingletonBehaviour<VehicleManager>.instance.vehicleType == VehicleManager.VehicleTypes.choppers)
			{
				TouchSteering.instance.enabled = false;
				
				SingletonBehaviour<VehicleManager>.instance.playerCamera.SwitchToGameOverCamera(CamSmoothFollow.GameOverCameraTypes.crash);
				// Invoke looks the method up by name, so renaming InnerShowContinue breaks this
				// call. The delay also runs on scaled time.
				Invoke("InnerShowContinue", 2.4f);
			}
			else
			{
				InnerShowContinue();
			}
		}
	}
	
	private void InnerShowContinue()
	{
		OnShowContinue();
	}
	
	public void ResumeFromContinue()
	{
		continueShown = false;
		
		OnResumeFromContinue();
	}
	
	public enum GameModes
	{
		normal = 0,
		fun = 1,
		kids = 2,
		baby = 3
	}
}
