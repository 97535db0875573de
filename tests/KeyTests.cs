/*
 * Two whole-run tests: the keyboard in a level and in the menu, and the analytics trail of a short
 * run. Each test enters level 1-1 and then checks the captured log, the saved prefs and the events
 * the tracker recorded.
 */
using System.Linq;
using com.cooladata.tracking.sdk.unity;
using UnityEngine;
using Xunit;

public class KeyTests : GameTest
{
	[Fact]
	public void EscapeQuitsOnTheMenuAndLeavesALevelAndTheCheatsWork()
	{
		EnterLevel11();
		AudioSource music = Find("Persistency").audio;
		Assert.True(music.isPlaying);
		// After p the music stops; after t the saves hold LevelOpen_6-15.
		Run("key p", "key t");
		Assert.False(music.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelOpen_6-15"));
		// q restarts the level, so the start event counts play_through 2.
		Run("key q", "frames 200");
		Assert.Contains("Start Level 1-1 => episode_id:1  level_id:1  play_through:2", Log);
		Run("key escape", "frames 150");
		Assert.Contains("Level End 1-1 => episode_id:1  level_id:1  end_type:level_quit", Log);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Run("key d");
		Assert.Contains("deleted saves", Log);
		Assert.False(PlayerPrefs.HasKey("LevelOpen_6-15"));
		// In the menu, escape ends the game instead of leaving a level.
		Run("key escape");
		Assert.Contains("EVENT : Quit Game => episode_id:0  level_id:0", Log);
		Assert.True(Host.QuitRequested);
	}
}

public class AnalyticsTests : GameTest
{
	[Fact]
	public void EveryEventGoesToTheTrackerAndTheLogUnderTheUserAndFlurryIsKept()
	{
		// The tracker instance and its event list live for the whole process, so only events after
		// index n belong to this test.
		var events = CoolaDataTracker.getInstance().events;
		int n = events.Count;
		EnterLevel11();
		Run("key escape", "frames 150");
		var mine = events.Skip(n).ToList();
		Assert.Contains(mine, e => e.Name == "Level End 1-1");
		// Each tracked event has exactly one "EVENT : " line in the log.
		Assert.Equal(mine.Count, Log.Split('\n').Count(l => l.StartsWith("EVENT : ")));
		foreach (TrackedEvent e in mine)
		{
			// The log writes the name, " => ", then each parameter as key:value followed by two
			// spaces.
			Assert.Contains("EVENT : " + e.Name + " => " + string.Concat(e.Parameters.Select(p => p.Key + ":" + p.Value + "  ")), Log);
			Assert.Equal(Analytics.CurrentUserId, e.UserId);
		}
		Assert.Equal(Analytics.CurrentUserId, PlayerPrefs.GetString("_userUID"));
		Assert.NotNull(Find("Persistency").GetComponent<FlurryAnalyticsListener>());
	}
}
