using UnityEngine;

/// <summary>
/// Progress kept in PlayerPrefs, one key per fact; levels are keyed "world-lvl", e.g. "Stars_2-5".
/// </summary>
public static class SaveManager {

	static string Key (string fact, LevelNumber level)
	{
		return fact + "_" + level.world + "-" + level.lvl;
	}

	#region Gates and Levels

	public static bool GetIsGateOpen (Gate gate)
	{
		return PlayerPrefs.GetInt(Key("GateOpen", gate.LevelNumber)) == 1;
	}

	public static void SetGateOpen (Gate gate)
	{
		PlayerPrefs.SetInt(Key("GateOpen", gate.LevelNumber), 1);
	}

	/// <summary>
	/// Opens the level after this one in loading order (after a world's last, the next world's
	/// first).
	/// </summary>
	public static void SetNextLevelOpen (LevelNumber level)
	{
		LevelSettings next = Settings.GetNextLevel(level);
		if(next != null)
			PlayerPrefs.SetInt(Key("LevelOpen", next.LevelNumber), 1);
	}

	public static bool GetIsLevelOpen (LevelNumber level)
	{
		return PlayerPrefs.GetInt(Key("LevelOpen", level)) == 1;
	}

	/// <summary>
	/// Keeps the best count: 2 after 3 stays 3.
	/// </summary>
	public static void SetStarsCollected (LevelNumber level, int stars)
	{
		PlayerPrefs.SetInt(Key("Stars", level), Mathf.Max(stars, GetStarsCollected(level)));
	}

	public static int GetStarsCollected (LevelNumber level)
	{
		return PlayerPrefs.GetInt(Key("Stars", level));
	}

	public static int GetPlaythrough (LevelNumber level)
	{
		return PlayerPrefs.GetInt(Key("Playthrough", level));
	}

	public static void AddPlaythrough (LevelNumber level)
	{
		PlayerPrefs.SetInt(Key("Playthrough", level), GetPlaythrough(level) + 1);
	}

	#endregion

	#region Menu Position

	/// <summary>
	/// The last level played in the world, kept under the world's number.
	/// </summary>
	public static void SetWorldCurrentLevelMarker (LevelNumber level)
	{
		PlayerPrefs.SetInt("WorldCurrentLevel_" + level.world, level.lvl);
	}

	public static void SetNextMenuLevel (LevelNumber level)
	{
		PlayerPrefs.SetInt("NextMenuWorld", level.world);
		PlayerPrefs.SetInt("NextMenuLvl", level.lvl);
	}

	/// <summary>
	/// (1,0), the first world, until the menu has moved.
	/// </summary>
	public static LevelNumber GetNextMenuLevel ()
	{
		return new LevelNumber(PlayerPrefs.GetInt("NextMenuWorld", 1), PlayerPrefs.GetInt("NextMenuLvl", 0));
	}

	#endregion

	#region Players and Purchases

	/// <summary>
	/// Adds the path time to the character's total over all levels.
	/// </summary>
	public static void SetPlayersGlobalPathLength (string name, float length)
	{
		PlayerPrefs.SetFloat("PathLength_" + name, GetPlayersGlobalPathLength(name) + length);
	}

	public static float GetPlayersGlobalPathLength (string name)
	{
		return PlayerPrefs.GetFloat("PathLength_" + name);
	}

	public static bool GetNoAds ()
	{
		return PlayerPrefs.GetInt("NoAds") == 1;
	}

	public static void SetNoAds (bool noAds)
	{
		PlayerPrefs.SetInt("NoAds", noAds ? 1 : 0);
	}

	#endregion
}
