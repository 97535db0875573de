using UnityEngine;

/// <summary>
/// Leaves the stage being played through its out-transition, then loads the chosen level's scene
/// (Stage.Update calls LoadLevel when the transition ends).
/// </summary>
public static class LevelLoader {

	static LevelSettings levelToLoad;
	// A leave is under way, from BeginLevelLoading or LoadNext until LoadLevel loads the scene.
	static bool leaving;

	/// <summary>
	/// Chooses the level and starts the stage's out-transition, once per leave; leaving a level
	/// logs its quit. Both callers pass false for immediately, so the transition always runs.
	/// </summary>
	public static void BeginLevelLoading (LevelSettings level, bool immediately)
	{
		if(leaving)
			return;
		leaving = true;
		levelToLoad = level;
		if(Settings.CurrLevelNum.world > 0)
			Stage.i.OnMidQuit();
		Stage.i.StartTransOut();
	}

	/// <summary>
	/// After a win: the next level in loading order, or the menu when there is none or a closed
	/// gate stands on it (the gate then pops up on the menu).
	/// </summary>
	public static void LoadNext ()
	{
		LevelSettings next = Settings.GetNextLevel(Settings.CurrLevelNum);
		Gate gate = next != null ? Settings.GetGate(next.LevelNumber) : null;
		if(gate != null)
		{
			// The stars of the level just won may open it.
			Settings.RefreshWorldStarsCollected();
			gate.RefreshGate();
		}
		if(next == null || (gate != null && !gate.isOpen))
		{
			next = Settings.levels[new LevelNumber(0,0)];
			if(gate != null)
			{
				Settings.GateToPopupOnMenu = gate;
				Analytics.LogGateOpened(gate, Analytics.GateOpenedSource.from_level);
			}
		}
		leaving = true;
		levelToLoad = next;
		Stage.i.StartLevelExit();
	}

	/// <summary>
	/// Makes the chosen level current, counts its playthrough and loads its scene.
	/// </summary>
	public static void LoadLevel ()
	{
		leaving = false;
		Settings.CurrLevel = levelToLoad;
		SaveManager.AddPlaythrough(levelToLoad.LevelNumber);
		Application.LoadLevel(levelToLoad.SceneName);
	}
}
