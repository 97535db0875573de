/*
 * Sends gameplay, store and social events to the CoolaData tracker under one user ID and one
 * session ID, and echoes each event to the Unity console. Init must run first so the tracker is
 * set up with those IDs; C.Start calls Init and then LogGameStart. Each public Log method builds a
 * new string-to-string dictionary of event fields and passes it with an event name to LogEvent.
 * LogEvent forwards it to trackEvent and then to LogEventToDebug. The user ID persists in
 * PlayerPrefs across runs, while the session ID is a Unix-seconds timestamp fixed on first read
 * for the rest of the process.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using com.cooladata.tracking.sdk.unity;

/// <summary>
/// Every member shown is static, so callers never need an instance of this component in the scene.
/// </summary>
public class Analytics : MonoBehaviour
{
    #region Event Enums
    /// <summary>
    /// Enum values are sent through ToString, so renaming a member changes the value recorded in
    /// analytics.
    /// </summary>
    public enum LevelButonState
    {
        open,
        locked,
        grayed,
    }

    public enum ItemType
    {
        All,
        World,
        NoAds,
        Restore,
    }

    public enum GateOpenedSource
    {
        from_level,
        from_click,
    }

    public enum LevelEndType
    {
        level_win,
        level_quit,
        application_quit,
    }

    /// <summary>
    /// LogGameStart and LogSoundButonClicked send off when MusicPlayer.i.muted is true and on
    /// otherwise.
    /// </summary>
    public enum SoundButonState
    {
        on,
        off,
    }
    #endregion

    #region Session Management
    /// <summary>
    /// CurrentSessionId sets this on first read and nothing resets it, so every event from one
    /// process run shares the same session.
    /// </summary>
    private static string _sessionId;
    public static string CurrentSessionId
    {
        get
        {
            if (string.IsNullOrEmpty(_sessionId))
                _sessionId = GetTS();
            return _sessionId;
        }
    }

    static string _currUserId;

    public static string CurrentUserId
    {
        get
        {
            // Reads the stored ID and falls back to the device identifier only when none is
            // stored, then writes it back so later launches return the same ID. The value is
            // cached in _currUserId, so clearing PlayerPrefs during a run does not change it until
            // the next launch.
            if (string.IsNullOrEmpty(_currUserId))
            {
                _currUserId = PlayerPrefs.GetString("_userUID", SystemInfo.deviceUniqueIdentifier);
                PlayerPrefs.SetString("_userUID", _currUserId);
            }
            return _currUserId;
        }
    }
    #endregion

	
	/// <summary>
	/// Call this at the start of the scene run for we immediately start the tracking session for the scene
	/// </summary>
	public static void Init()
	{
        // Reading both properties here fixes the user and session IDs before any event is tracked.
        CoolaDataTracker.getInstance().setup("YOUR_COOLADATA_APP_KEY", null, CurrentUserId, CurrentSessionId);
	}

	#region Log Events
	/// <summary>
	/// Logs the game start.
	/// </summary>
	public static void LogGameStart()
	{
		var eventName = "Start Game";
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("appsflyer_id",		C.AppsFlyerAppId);
		eventParams.Add("paying_user",		SaveManager.GetNoAds().ToString());
		eventParams.Add("device_language",	Application.systemLanguage.ToString());
		eventParams.Add("build_version",	Settings.BuildVersion.ToString());
		eventParams.Add("settings_version",	Settings.version.ToString());
		eventParams.Add("platform",			C.targetStore.ToString());
		// These four demographic fields call GetString with no default, so keys never written are
		// sent as empty strings.
		eventParams.Add("gender", PlayerPrefs.GetString("gender"));
        eventParams.Add("birthday", PlayerPrefs.GetString("birthday"));
        eventParams.Add("minAgeRange", PlayerPrefs.GetString("minAgeRange"));
        eventParams.Add("maxAgeRange", PlayerPrefs.GetString("maxAgeRange"));
		eventParams.Add("is_game_sound",	MusicPlayer.i.muted? SoundButonState.off.ToString() : SoundButonState.on.ToString());

        LogEvent(eventName, eventParams);
    }
    public static void LogSoundButonClicked()
	{
		var eventName = "App Sound";
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("status",		MusicPlayer.i.muted? SoundButonState.off.ToString() : SoundButonState.on.ToString());
		LogEvent(eventName, eventParams);
	}
	
	/// <summary>
	/// Logs the select level.
	/// </summary>
	/// <param name="level">Level.</param>
	/// <param name="buttonState">Button state.</param>
	public static void LogSelectLevel(LevelNumber level, LevelButonState buttonState, Gate gate = null)
	{
		// Unlike the start and end events, this one is also sent for world 0. The name embeds the
		// level: world 2, level 5 gives "Select Level 2-5".
		var eventName = "Select Level " + level.world + "-" + level.lvl;
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("episode_id",					level.world.ToString("0"));
		eventParams.Add("level_id",						level.lvl.ToString("0"));
		eventParams.Add("button_state",					buttonState.ToString());
		// The field is still added, as an empty string, when no gate is passed, so the event
		// always has the same keys.
		eventParams.Add("locked_by_gate_level_id",		gate != null ? gate.Level.ToString("0") : string.Empty);
		LogEvent(eventName, eventParams);
	}

	/// <summary>
	/// Logs the start level.
	/// </summary>
	/// <param name="level">Level.</param>
	/// <param name="playthrough">Playthrough.</param>
	public static void LogStartLevel(LevelNumber level, int playthrough)
	{
		// Levels in world 0, such as the 0-0 level that C's Escape handler loads, send no start
		// event; LogLevelEnded and LogLevelEndPathTimes skip them the same way.
		if (level.world == 0) return;
		var eventName = "Start Level " + level.world + "-" + level.lvl;
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("episode_id",		level.world.ToString("0"));
		eventParams.Add("level_id",			level.lvl.ToString("0"));
		eventParams.Add("play_through",		playthrough.ToString("0"));
		LogEvent(eventName, eventParams);
	}

	/// <summary>
	/// Logs the level ended.
	/// </summary>
	/// <param name="type">Level End Type</param>
	/// <param name="level">Level.</param>
	/// <param name="playthrough">Playthrough.</param>
	/// <param name="stars">Stars.</param>
	/// <param name="deletionsPerStage">Deletions count</param>
	public static void LogLevelEnded(LevelEndType type, LevelNumber level, int playthrough, int stars, int deletionsPerStage)
	{
		if (level.world == 0) return;

		var eventName = "Level End " + level.world + "-" + level.lvl;
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("episode_id",		level.world.ToString("0"));
		eventParams.Add("level_id",			level.lvl.ToString("0"));
		eventParams.Add("end_type",			type.ToString());
		eventParams.Add("playthrough",			playthrough.ToString("0"));
		eventParams.Add("deletion_per_stage",	deletionsPerStage.ToString("0"));
		eventParams.Add("player_stars_collected",	stars.ToString("0"));

		LogEvent(eventName, eventParams);
	}

	public static void LogLevelEndPathTimes(LevelEndType type, LevelNumber level, Dictionary<GamePlayer, float> pathTimes)
	{
		if (level.world == 0) return;
		var eventName = "LevelEndPathTimes " + level.world + "-" + level.lvl;
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("episode_id",		level.world.ToString("0"));
		eventParams.Add("level_id",			level.lvl.ToString("0"));
		eventParams.Add("end_type",			type.ToString());

		// Keys come from each player's lowercased GameObject name. If two players lowercase to the
		// same name, only the first one enumerated is kept, because Dictionary.Add throws on a
		// duplicate key. Times use three decimals, so 4.56789 becomes "4.568".
		foreach(var pathTime in pathTimes)
			if (!eventParams.ContainsKey(pathTime.Key.name.ToLower() + "_path_length"))
				eventParams.Add(pathTime.Key.name.ToLower() + "_path_length",	pathTime.Value.ToString("0.000"));

		LogEvent(eventName, eventParams);
	}
	
	/// <summary>
	/// Logs the gate open.
	/// </summary>
	/// <param name="gate">Gate.</param>
	/// <param name="source">Source</param>
	public static void LogGateOpened(Gate gate, GateOpenedSource source)
	{
		// Sends the same fields as LogGateCancelled plus origin, which records whether the gate
		// appeared from a level or from a click.
		var eventName = "Gate Show";
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("episode_id",					gate.LevelNumber.world.ToString("0"));
		eventParams.Add("level_id",						gate.LevelNumber.lvl.ToString("0"));
		eventParams.Add("total_player_stars_collected",	Settings.StarsCollected.ToString("0"));
		eventParams.Add("gate_type",					gate.Type.ToString());
		eventParams.Add("origin",						source.ToString());
		LogEvent(eventName, eventParams);
    }

	/// <summary>
	/// Logs the gate cancelled.
	/// </summary>
	/// <param name="gate">Gate.</param>
	public static void LogGateCancelled(Gate gate)
	{
		var eventName = "Gate Cancelled";
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("episode_id",					gate.LevelNumber.world.ToString("0"));
		eventParams.Add("level_id",						gate.LevelNumber.lvl.ToString("0"));
		eventParams.Add("total_player_stars_collected",	Settings.StarsCollected.ToString("0"));
		eventParams.Add("gate_type",					gate.Type.ToString());
		LogEvent(eventName, eventParams);
	}

	/// <summary>
	/// Logs the choose item.
	/// </summary>
	/// <param name="gate">Gate.</param>
	/// <param name="item">Item.</param>
	public static void LogChooseItem(Gate gate, ItemType item)
	{
		var eventName = "Choose item";
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("episode_id",					gate.LevelNumber.world.ToString("0"));
		eventParams.Add("level_id",						gate.LevelNumber.lvl.ToString("0"));
		eventParams.Add("gate_type",					gate.Type.ToString());
		// World purchases append the world number, so ItemType.World on a world-3 gate gives
		// "World3"; other items send the bare name, such as "NoAds".
		eventParams.Add("item_purchased",				item.ToString() + (item == ItemType.World? gate.LevelNumber.world.ToString("0") : string.Empty));
		// Removes every character except digits, dots and commas, so "$4.99" is sent as "4.99" and
		// the currency symbol is dropped.
		eventParams.Add("localised_price",				new Regex(@"[^\d\.\,]").Replace(gate.localisedPrice, string.Empty));
		LogEvent(eventName, eventParams);
	}

	/// <summary>
	/// Logs the checkout.
	/// </summary>
	/// <param name="gate">Gate.</param>
	/// <param name="item">Item.</param>
	public static void LogCheckout(Gate gate, ItemType item)
	{
		var eventName = "Checkout";
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("episode_id",					gate.LevelNumber.world.ToString("0"));
		eventParams.Add("level_id",						gate.LevelNumber.lvl.ToString("0"));
		eventParams.Add("gate_type",					gate.Type.ToString());
		// Encodes the item and price the same way as LogChooseItem and adds the player's star
		// total at checkout.
		eventParams.Add("item_purchased",				item.ToString() + (item == ItemType.World? gate.LevelNumber.world.ToString("0") : string.Empty));
		eventParams.Add("localised_price",				new Regex(@"[^\d\.\,]").Replace(gate.localisedPrice, string.Empty));
		eventParams.Add("total_player_stars_collected",	Settings.StarsCollected.ToString("0"));
		LogEvent(eventName, eventParams);
	}

	/// <summary>
	/// Logs the share
	/// </summary>
	/// <param name="level">Level</param>
	public static void LogFBShare(LevelNumber level)
	{
		var eventName = "FB Share";
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("episode_id",		level.world.ToString("0"));
		eventParams.Add("level_id",			level.lvl.ToString("0"));
		LogEvent(eventName, eventParams);
	}
	
	/// <summary>
	/// Logs the FB Invite Friends
	/// </summary>
	/// <param name="level">Level</param>
	public static void LogFBInviteFriends(LevelNumber level)
	{
		var eventName = "FB Invite Friends";
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("episode_id",		level.world.ToString("0"));
		eventParams.Add("level_id",			level.lvl.ToString("0"));
		LogEvent(eventName, eventParams);
	}
	
	/// <summary>
	/// Logs the simple quit game
	/// </summary>
	/// <param name="level">Level</param>
	public static void LogSimpleQuitGame(LevelNumber level)
	{
		var eventName = "Quit Game";
		var eventParams = new Dictionary<string, string>();
		eventParams.Add("episode_id",		level.world.ToString("0"));
		eventParams.Add("level_id",			level.lvl.ToString("0"));
		LogEvent(eventName, eventParams);
	}
	#endregion
	
	#region Log Utility
	/// <summary>
	/// Logs the event.
	/// </summary>
	/// <param name="eventName">Event name.</param>
	/// <param name="parameters">Parameters.</param>
	private static void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        // Every Log method goes through here, so this is the only path that reaches the tracker.
        CoolaDataTracker.getInstance().trackEvent(eventName, parameters);
        LogEventToDebug(eventName, parameters);
    }

	private static string GetTS()
    {
        // Gives seconds since the Unix epoch in UTC, rounded to a whole number by the "0" format;
        // for example, 1234.6 seconds gives "1235".
        TimeSpan timeSpan = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
        return timeSpan.TotalSeconds.ToString("0");
    }

	/// <summary>
	/// Used to display analytics in the debug console window.
	/// </summary>
	/// <param name="eventName">Event name.</param>
	/// <param name="parameters">Parameters.</param>
	public static void LogEventToDebug(string eventName, Dictionary<string, string> parameters)
	{
		string log = "EVENT : " + eventName + " => ";
		// A null dictionary logs only the event name and arrow; otherwise each pair is appended as
		// key:value followed by two spaces.
		if (parameters != null)
		foreach(var param in parameters)
			log += param.Key + ":" + param.Value + "  ";
		Debug.Log(log);
	}

    #endregion
}
