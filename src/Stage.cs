/*
 * Runs one level's stage lifecycle through TransIn, Play, PlayToEnd and TransOut, after which
 * LevelLoader.LoadLevel is called. Update changes state when nextStateTimer falls behind C.time,
 * and each change raises EventManager events for other objects. CheckForWin records progress
 * through SaveManager and Analytics once every player wins, and LogLevelEnd reports path times and
 * deletion counts on a win or a quit.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage : MonoBehaviour {
	public static Stage i;
	private enum State {TransIn, Play, TransOut, PlayToEnd};
	private State state;
	public GameObject GameController;
	public float StageTime = 0;
	public float TransInTime = 1;
	public float TransOutTime = 1;
	private float nextStateTimer;
	private float maxPathTime;
	private float startStageTime;

	public bool CreateBorders = true;
	public int deletionsPerStage = 0;
	int levelToLoad = -1;

	public List<GamePlayer> players;
	string levelNameToLoad;

	bool transedin;
	public static bool IsInTransition {get{return (i.state != State.Play);}}

	void OnEnable ()
	{
		EventManager.DeleteEventsOf += IncreaseDeleteCounter;
	}

	void OnDisable ()
	{
		EventManager.DeleteEventsOf -= IncreaseDeleteCounter;
	}


	void Awake ()
	{
		init();
	}

	private void init ()
	{
		// When no C object exists, the GameController prefab is created before the C.i prefab
		// reads that follow.
		if(FindObjectOfType(typeof(C)) == null)
		{
			Instantiate(GameController);
		}
		i = this;
		players = new List<GamePlayer>();
		Instantiate(C.i.CurtainPrefab);
		Instantiate(C.i.TimeOutOSFPrefab);
		if(CreateBorders)
		{
			Instantiate(C.i.StageBounderiesPrefab);
		}
		startStageTime = Time.time;
		//load all the level settings form level settings if we got them
		if(Settings.CurrLevel!=null)
		{
			StageTime = Settings.CurrLevel.StageTime;
			TransInTime = Settings.CurrLevel.TransInTime;
			TransOutTime = Settings.CurrLevel.TransOutTime;

			SaveManager.SetWorldCurrentLevelMarker(Settings.CurrLevelNum);

			GameObject levelTitle = GameObject.Find("Text_levelName");
			if(levelTitle)
			{
				// The title reads like 03 | Name, with the level number padded to two digits.
				levelTitle.GetComponent<TextMesh>().text = Settings.CurrLevel.LevelNumber.lvl.ToString("00") + " | " + Settings.CurrLevel.LevelName;
			}

		}

		if(Settings.CurrLevel!=null && Settings.CurrLevel.TimeOutTutOSF)
			Instantiate(C.i.TimeOutOSFTutPrefab);

	}

	void OnApplicationQuit ()
	{
		// World 0 gets only a simple quit event; other worlds log a full level end.
		if(Settings.CurrLevelNum.world>0)
		{
			LogLevelEnd(Analytics.LevelEndType.application_quit);
		}
		else
		{
			Analytics.LogSimpleQuitGame(Settings.CurrLevelNum);
		}
	}

	public void OnMidQuit()
	{
		LogLevelEnd(Analytics.LevelEndType.level_quit);
	}
	void Start()
	{
		C.simTime = 0;
		EventManager.RaiseLateStart();

		Analytics.LogStartLevel(Settings.CurrLevelNum, SaveManager.GetPlaythrough(Settings.CurrLevelNum));

	}
	void FixedUpdate()
	{
		// Trans-in starts once, on the first physics step after Start.
		if(!transedin)
		{
			StartTransIn();
			transedin = true;
		}

	}

	public void CheckForWin()
	{
		//allWinner is default to true, but soon set to false if one or more of te players is not a winner
		bool allWinner = true;
		foreach (GamePlayer p in players)
		{
			if(p.path != null)
			{
				// maxPathTime is a field, so it keeps the longest path seen over all calls in this
				// stage.
				maxPathTime = Mathf.Max(p.path.pathDuration, maxPathTime);
			}
			// An empty players list leaves allWinner true.
			allWinner = allWinner && p.isWin;
		}
		//only go if all joined winners
		if(allWinner)
		{
			// The wait is the path time still to play: with maxPathTime 10 and simTime 4 it ends 6
			// later.
			nextStateTimer = C.time + (maxPathTime-C.simTime);
			if(Settings.CurrLevel!=null) // meaning we are not a tester
			{
				LogLevelEnd(Analytics.LevelEndType.level_win);
				SaveManager.SetNextLevelOpen(Settings.CurrLevelNum);
				SaveManager.SetStarsCollected(Settings.CurrLevelNum, StarParker.i.StarsParked);
				SaveManager.SetNextMenuLevel(Settings.CurrLevelNum);
			}
			LevelLoader.LoadNext();
		}
	}

	private void LogLevelEnd (Analytics.LevelEndType type)
	{
		Dictionary<GamePlayer, float> pathTimes = new Dictionary<GamePlayer, float>();
		foreach (GamePlayer p in players)
		{
			if(p.path != null)
			{
				pathTimes.Add(p, p.path.pathDuration);
				SaveManager.SetPlayersGlobalPathLength(p.name, p.path.pathDuration);
			}
		}
		GameCenterButon.CheckAndSetDrawAchievments();
		Analytics.LogLevelEnded(type, Settings.CurrLevelNum, SaveManager.GetPlaythrough(Settings.CurrLevelNum), StarParker.i.StarsParked, deletionsPerStage);
		Analytics.LogLevelEndPathTimes(type, Settings.CurrLevelNum, pathTimes);
	}

	public void PlayersPathTouchedExit ()
	{
		EventManager.RaisePlayerTouchedExit();
	}
	void Update ()
	{
		// Play never times out here; StartLevelExit or StartTransOut must be called to leave it.
		if(state != State.Play && nextStateTimer<C.time)
		{
			if(state == State.TransIn)
			{
				StartStage();
			}
			else if (state == State.TransOut)
			{
				LevelLoader.LoadLevel();
			}
			else if (state == State.PlayToEnd)
			{
				StartTransOut();
			}
		}
		else if (state == State.PlayToEnd && nextStateTimer>C.time)
		{
			//make the playToEnd state updated 2 times as fast
			C.simTime += C.deltaTime*2f;

		}
	}

	void StartTransIn ()
	{
		state = State.TransIn;
		nextStateTimer = C.time + TransInTime;
		EventManager.RaiseStageTransIn();
	}

	void StartStage ()
	{
		state = State.Play;
		EventManager.RaiseStageStart();
	}

	public void StartLevelExit ()
	{
		if(state != State.Play)
			return;
		state = State.PlayToEnd;
		// Half the remaining path time, matching the doubled simTime step in Update: with
		// maxPathTime 10 and simTime 4 the wait is 3.
		nextStateTimer = C.time + (maxPathTime-C.simTime)/2f;

	}
	public void StartTransOut ()
	{
		state = State.TransOut;
		nextStateTimer = C.time + TransOutTime;
		EventManager.RaiseStageEnd();
		EventManager.RaiseStageTransOut();
	}

	void IncreaseDeleteCounter (float arg1, Transform arg2)
	{
		// Counts each DeleteEventsOf raise, ignoring its arguments; LogLevelEnd reports the total.
		deletionsPerStage++;
	}
}
