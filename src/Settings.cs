using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// Levels, worlds and gates read once from Resources/Settings.json, with the level being played
/// and the stars collected.
/// </summary>
public static class Settings {

	#region Loaded Settings

	public static int version = -1;
	public static int BuildVersion;
	public static Dictionary<LevelNumber, LevelSettings> levels;
	// Indexed by world number; world 0 is empty and holds level (0,0), the MainMenu scene.
	public static List<WorldSettings> worlds;
	public static List<Gate> gates;

	#endregion

	#region Progress

	public static LevelSettings CurrLevel;
	/// <summary>
	/// (0,0) while no level is loaded.
	/// </summary>
	public static LevelNumber CurrLevelNum {get{return CurrLevel != null ? CurrLevel.LevelNumber : new LevelNumber(0,0);}}
	public static int StarsCollected;
	public static Gate GateToPopupOnMenu;
	public static bool NoAds {get{return SaveManager.GetNoAds();} set{SaveManager.SetNoAds(value);}}
	public static bool AllHardOpen;

	/// <summary>
	/// Sums the best stars saved for every level.
	/// </summary>
	public static void RefreshWorldStarsCollected ()
	{
		StarsCollected = 0;
		foreach(LevelNumber level in levels.Keys)
			StarsCollected += SaveManager.GetStarsCollected(level);
	}

	public static void RefreshAllGates ()
	{
		foreach(Gate gate in gates)
			gate.RefreshGate();
	}

	/// <summary>
	/// The gate standing on the level, or null.
	/// </summary>
	public static Gate GetGate (LevelNumber level)
	{
		foreach(Gate gate in gates)
			if(gate.LevelNumber.Equals(level))
				return gate;
		return null;
	}

	/// <summary>
	/// The level after this one in loading order: the next in its world, else the first of the
	/// next world; null after the last.
	/// </summary>
	public static LevelSettings GetNextLevel (LevelNumber level)
	{
		LevelSettings next = FirstAfter(level.world, levels[level].LevelLoadingOrder);
		if(next == null)
			next = FirstAfter(level.world+1, -1);
		return next;
	}

	static LevelSettings FirstAfter (int world, int order)
	{
		LevelSettings first = null;
		foreach(LevelSettings l in levels.Values)
			if(l.LevelNumber.world == world && l.LevelLoadingOrder > order && (first == null || l.LevelLoadingOrder < first.LevelLoadingOrder))
				first = l;
		return first;
	}

	#endregion

	#region Loading

	public static void LoadSettings ()
	{
		JSONObject json = JSONObject.Parse(Resources.Load<TextAsset>("Settings").text);
		BuildVersion = (int)json.GetNumber("BuildVersion");

		worlds = new List<WorldSettings>();
		foreach(JSONValue w in json.GetArray("Worlds"))
		{
			WorldSettings world = new WorldSettings();
			world.BackgrndPrefabName = w.Obj.GetString("BackgrndPrefabName");
			worlds.Add(world);
		}

		levels = new Dictionary<LevelNumber, LevelSettings>();
		foreach(JSONValue l in json.GetArray("Levels"))
		{
			JSONObject o = l.Obj;
			LevelSettings level = new LevelSettings();
			level.LevelNumber = new LevelNumber((int)o.GetNumber("World"), (int)o.GetNumber("Lvl"));
			level.LevelName = o.GetString("LevelName");
			level.SceneName = o.GetString("SceneName");
			level.LevelLoadingOrder = (int)o.GetNumber("LevelLoadingOrder");
			level.StageTime = (float)o.GetNumber("StageTime");
			level.TransInTime = (float)o.GetNumber("TransInTime");
			level.TransOutTime = (float)o.GetNumber("TransOutTime");
			level.TimeOutTutOSF = o.GetBoolean("TimeOutTutOSF");
			levels.Add(level.LevelNumber, level);
		}

		gates = new List<Gate>();
		foreach(JSONValue g in json.GetArray("Gates"))
		{
			JSONObject o = g.Obj;
			Gate gate = new Gate();
			gate.WorldId = (int)o.GetNumber("WorldId");
			gate.Level = (int)o.GetNumber("Level");
			gate.Type = (Gate.GateType)System.Enum.Parse(typeof(Gate.GateType), o.GetString("Type"));
			gate.StarsNeeded = (int)o.GetNumber("StarsNeeded");
			gate.ShareNeeded = o.GetBoolean("ShareNeeded");
			gate.InviteNeeded = o.GetBoolean("InviteNeeded");
			gate.InAppId = o.GetString("InAppId");
			gates.Add(gate);
		}

		// Set last, so a version other than -1 means everything above is there.
		version = (int)json.GetNumber("Version");
	}

	#endregion
}
