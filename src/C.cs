/*
 * Holds the game's shared tuning values, store and service identifiers, inspector-assigned prefabs
 * and colors, and a scaled game clock, all reached through the static instance C.i. Awake sets C.i
 * and keeps the object across scene loads. It also loads the Persistency scene additively if that
 * scene is absent, and loads Settings once. Start then sets up analytics and logs the game start.
 * Each frame, Update advances the scaled clock and handles Escape and debug keys, and FixedUpdate
 * records the physics step; the simTime setter derives a non-negative delta and raises a change
 * event.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class C : MonoBehaviour 
{
    #region Debug

	public static bool debug = false;
    public enum Platform
    {
        iOS,
        GooglePlay,
        Amazon,
    }

    #endregion
    #region Id's and storage

    /// <summary>
    /// Its enum name is sent as the platform field of the Start Game analytics event.
    /// </summary>
    public static Platform targetStore = Platform.GooglePlay;

	public static string AppsFlyerAppId = "YOUR_APPSFLYER_APP_ID";

	public static string ChartboostAppId = "YOUR_CHARTBOOST_APP_ID";
	public static string ChartboostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";

    public static string ChartboostAppId_GP = "YOUR_CHARTBOOST_APP_ID_GP";
    public static string ChartboostAppSignature_GP = "YOUR_CHARTBOOST_APP_SIGNATURE_GP";

    // Amazon only
    public static string ChartboostAppId_AMAZON = "YOUR_CHARTBOOST_APP_ID_AMAZON";
    public static string ChartboostAppSignature_AMAZON = "YOUR_CHARTBOOST_APP_SIGNATURE_AMAZON";

    public static string NoAdsPurchId = "com.norsano.primitives.noads";
    public static string BuyAllPurchId = "com.norsano.primitives.buyall";

    public static string Achievment_stars25 = "YOUR_ACHIEVEMENT_ID_STARS25";
    public static string Achievment_stars50 = "YOUR_ACHIEVEMENT_ID_STARS50";
    public static string Achievment_stars100 = "YOUR_ACHIEVEMENT_ID_STARS100";
    public static string Achievment_stars200 = "YOUR_ACHIEVEMENT_ID_STARS200";
    public static string Achievment_stars270 = "YOUR_ACHIEVEMENT_ID_STARS270";

    public static string Achievment_wordld1 = "YOUR_ACHIEVEMENT_ID_WORLD1";
    public static string Achievment_wordld2 = "YOUR_ACHIEVEMENT_ID_WORLD2";
    public static string Achievment_wordld3 = "YOUR_ACHIEVEMENT_ID_WORLD3";
    public static string Achievment_wordld4 = "YOUR_ACHIEVEMENT_ID_WORLD4";
    public static string Achievment_wordld5 = "YOUR_ACHIEVEMENT_ID_WORLD5";
    public static string Achievment_wordld6 = "YOUR_ACHIEVEMENT_ID_WORLD6";

    public static string Achievment_gluondraw100 = "YOUR_ACHIEVEMENT_ID_GLUONDRAW100";
    public static string Achievment_muondraw100 = "YOUR_ACHIEVEMENT_ID_MUONDRAW100";
    public static string Achievment_neutrinodraw100 = "YOUR_ACHIEVEMENT_ID_NEUTRINODRAW100";

    #endregion

    #region Singleton

    /// <summary>
    /// Set in init; GetRealColor reads instance colors through it, so that method needs Awake to
    /// have run first.
    /// </summary>
    public static C i;

    #endregion

    #region Time Speed

    public static float baseTimeScale = 1;
    public static float maxTimeScale = 4;
    /// <summary>
    /// Scales Unity's frame delta in updateTimes and the fixed delta in deltaTimeFixed, so a value
    /// of 2 doubles the game clock's speed. Nothing in this class applies baseTimeScale or
    /// maxTimeScale to it.
    /// </summary>
    public static float timeScale = 1;
    public static int timeResolution = 10;
    public static float timeOutThreshold = 0.01f;

    #endregion

    #region Stage and Camera

    public static Stage currStage;
	public static float minDistanceBetweenNodes = 15;
	public static float catchUpSpeedMultiplier = 5;
	public static float TimeStampsIntervals = 1;
	public static int pathSelfCollisionThreshold = 6;
	public static float pathSelfCollDistance = 70;
	public static float closePathTimeout = 0.2f;
	public static float PlayerHideWhileMoveTimeOut = 0.2f;
	
	public static Camera mainCam {get {return Camera.main;}}

	public static float autoNodeMaxDistance = 150;
	public static float autoNodeMargin = 15;

	public static float destroyDelay = 0.1f;

	/// <summary>
	/// A custom numeric format with no decimals, so 3.6 formats as "4".
	/// </summary>
	public static string timeStampFormat = "0";

	public static float obstacleFadeDuration = 0.5f;

	#endregion

	#region PreFabs To Asign

	public GameObject LevelButtonPrefab;
	
	#endregion

	#region Null Vector

	/// <summary>
	/// Vector3 and Vector2 are value types and cannot be null, so these far-off fixed coordinates
	/// take that role under these names.
	/// </summary>
	public static Vector3 V3Null = new Vector3(-9999,-9999,-9999);
	public static Vector2 V2Null = new Vector2(-9999,-9999);

    #endregion

    #region Gluon props

    public static float gluonPushingForce = 10;

    #endregion

    #region Menu World

    public GameObject nodePrefab;
	public GameObject pathRenderPrefab;
	public GameObject InvalidPathPrefab;
	public GameObject UnderPathPrefab;
	public GameObject MainCamera;
	
	public GameObject CurtainPrefab;
	public GameObject StageBounderiesPrefab;
	/// <summary>
	/// While this is true, Escape in MainMenu loads level 0-0 instead of quitting.
	/// </summary>
	public static bool IsInInterstitial = false;

	/// <summary>
	/// Grid counts along X and Y, 5 by 3 (15 cells), spaced 350 and 220 units apart.
	/// </summary>
	public static int MenuXGridQty = 5;
	public static int MenuYGridQty = 3;
	public static float MenuXGridSpacing = 350;
	public static float MenuYGridSpacing = 220;

    #endregion

    #region Colors

	public Color NoneColor;
	public Color RedColor;
	public Color GreenColor;
	public Color YellowColor;
	public Color BlueColor;

    #endregion

    #region Flurry

	public static string Flurry_IOS_API = "YOUR_FLURRY_IOS_API_KEY";
	public static string Flurry_GOOGLE_API = "YOUR_FLURRY_GOOGLE_API_KEY";
	public static string Flurry_Amazon_API = "YOUR_FLURRY_AMAZON_API_KEY";

    #endregion

	#region Time OutOfSync feedback
	public GameObject TimeOutOSFPrefab;
	public GameObject TimeOutOSFTutPrefab;

    #endregion
    public GameObject MenuPopUpPrefab;
    public GameObject TimerDot;

    #region Time Globals

    /// <summary>
    /// Scales the frame delta before adding it to the clock: with timeScale 2, a 0.016 s frame adds
    /// 0.032 to time. With timeScale 0, the game clock stops.
    /// </summary>
    void updateTimes(){
		_deltaTime = Time.deltaTime * timeScale;
		_time += _deltaTime;
	}

	void updateFixedTime(){
		// Stores the raw fixed step; the scale is applied when deltaTimeFixed is read, whereas
		// deltaTime is scaled here at update time.
		_deltaTimeFixed = Time.fixedDeltaTime;
	}

	static float _deltaTimeFixed = 0;
	static float _deltaTime = 0;
	static float _time = 0;
	static float _simtime = 0;

    #endregion

    #region Time Props
	
	public static float deltaTime {get{return _deltaTime;}}

	public static float deltaTimeFixed {get{return _deltaTimeFixed * timeScale;}}
	public static float time {get{return _time;}}

	public static float simTime
	{
		get
		{
			return _simtime;
		}
		set
		{
			_simtime = value;
			// The delta is clamped at zero, so moving simTime back from 2.0 to 1.5 gives
			// simTimeDelta 0 and makes 1.5 the new baseline. The event is raised after both fields
			// are updated, so handlers see the new delta.
			simTimeDelta = Mathf.Max(0, simTime - lastSimTime);
			lastSimTime = simTime;
			EventManager.RaiseSimTimeChanged(_simtime);
		}
	}

	public static float simTimeDelta = 0;
	static float lastSimTime = 0;
    #endregion

    #region Time and Seed Init

    void Awake()
    {
        init();
    }

    void init()
    {
        Application.targetFrameRate = 60;
        i = this;

        DontDestroyOnLoad(gameObject);
        name = name + Time.time;
        // The Persistency scene is loaded only when no object named Persistency exists, so running
        // init again does not load it a second time.
        if (GameObject.Find("Persistency") == null) Application.LoadLevelAdditive("Persistency");

        // A version of -1 means settings are not loaded yet; loading them in Awake means they are
        // ready before Start logs the build and settings versions.
        if (Settings.version == -1) Settings.LoadSettings();
    }

    #endregion

    #region Analytics Init

    void Start()
    {
		// Init must run before LogGameStart so the tracker has its user and session IDs.
		Analytics.Init();
		Analytics.LogGameStart();
	}

    #endregion

    #region Frame Dependent Updates

    void FixedUpdate()
    {
        updateFixedTime();
    }

    void Update()
    {
        updateTimes();

		// The else binds to the inner if. Escape quits only from MainMenu outside an interstitial;
		// everywhere else, including MainMenu during an interstitial, it loads level 0-0.
		if(Input.GetKeyUp(KeyCode.Escape)) 
			if (Application.loadedLevelName == "MainMenu" && !IsInInterstitial) Application.Quit();
			else LevelLoader.BeginLevelLoading(Settings.levels[new LevelNumber(0,0)], false);

		#region Cheats
		// The d key clears every PlayerPrefs key, but the user ID cached in Analytics keeps its
		// value until the next launch.
		if(Input.GetKeyDown("d"))
		{
            PlayerPrefs.DeleteAll();
			Debug.Log("deleted saves");
		}
		
		if(Input.GetKeyDown("q"))
		{
			Stage.i.StartLevelExit();
		}
		
		if(Input.GetKeyDown("p"))
		{
			MusicPlayer.i.StopMusic();
		}
		if(Input.GetKeyDown("t"))
		{
			// Opens the level after each known level, adds 3 stars, then refreshes the gates
			// before the menu so the redrawn menu shows the new gate state.
			foreach(KeyValuePair<LevelNumber, LevelSettings> level in Settings.levels)
				SaveManager.SetNextLevelOpen(level.Value.LevelNumber);

			Settings.StarsCollected += 3;
			Settings.RefreshAllGates();
			EventManager.RaiseRefreshMenu();
		}
		#endregion
	}
	#endregion

    #region Static Methods
    #region Renderers and Colliders
    /// <summary>
    /// GetComponentsInChildren includes the parent's own renderer and, with no includeInactive
    /// argument, skips inactive children; the three helpers below work the same way.
    /// </summary>
    public static void DisableAllChildRenderers(Transform parent)
	{
		Renderer[] rends = parent.GetComponentsInChildren<Renderer>();
		foreach(Renderer rend in rends)
			rend.enabled = false;
	}

	public static void EnableAllChildRenderers(Transform parent)
	{
		Renderer[] rends = parent.GetComponentsInChildren<Renderer>();
		foreach(Renderer rend in rends)
			rend.enabled = true;
	}

	public static void DisableAllChildColliders(Transform parent)
	{
		Collider[] colls = parent.GetComponentsInChildren<Collider>();
		foreach(Collider coll in colls)
			coll.enabled = false; 
	}
	
	public static void EnableAllChildColliders(Transform parent)
	{
		Collider[] colls = parent.GetComponentsInChildren<Collider>();
		foreach(Collider coll in colls)
			coll.enabled = true; 
	}
    #endregion

	/// <summary>
	/// Maps a player color to the inspector-assigned color on C.i; any value not listed falls back
	/// to NoneColor.
	/// </summary>
	public static Color GetRealColor(PlayerColor playerCol)
	{
		switch(playerCol)
		{
		case PlayerColor.Blue:
			return i.BlueColor;
		case PlayerColor.Green:
			return i.GreenColor;
		case PlayerColor.none:
			return i.NoneColor;
		case PlayerColor.Red:
			return i.RedColor;
		case PlayerColor.Yellow:
			return i.YellowColor;
		}
		return i.NoneColor;
	}
	
    /// <summary>
    /// Checks the given transform first, then walks up its parents, returning the nearest match or
    /// null once it passes the root.
    /// </summary>
    public static T GetComponentInParents<T>(Transform transf) where T : Component
	{
		Transform trans = transf.parent;
		T comp = transf.GetComponent<T>();
		while (comp == null && trans != null)
		{
			comp = trans.GetComponent<T>();
			trans = trans.parent;
		}
		return comp;
	}

	/// <summary>
	/// Both bounds are exclusive, so isBetween(5, 5, 10) is false.
	/// </summary>
	public static bool isBetween(float num, float min, float max)
	{
		return(num > min) && (num < max);
	}

	public static Transform DangerSign;
    #endregion
}
