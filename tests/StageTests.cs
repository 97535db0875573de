/*
 * Stage tests cover the level's title sliding in, the stage time, the start, end and quit events,
 * a win with its saves, the path-length achievements, and the case where only one character
 * reaches the exit. Wins come from drawing both characters straight across to their exits with the
 * Draw helper.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : InLevel
{
	[Fact]
	public void StageTakesItsTimeAndTitleFromSettingsSlidesInAndLogsStartEndAndQuit()
	{
		Run("frames 65");
		Click(-700, 220);
		Run("frames 20");
		Click(-700, 220);
		Run("frames 48");
		// Sampled mid-slide, the title is still between 750 and 940; 80 frames later it rests at y
		// 700.
		float y = Find("Text_levelName").transform.position.y;
		Run("frames 80");
		Assert.InRange(y, 750, 940);
		Assert.Equal("(0.0, 700.0, 0.0)", Pos("Text_levelName"));
		Assert.Equal("01 | Level 1-1", Text("Text_levelName"));
		Assert.Equal(10, Stage.i.StageTime);
		Assert.Contains("EVENT : Start Level 1-1 => episode_id:1  level_id:1  play_through:1", Log);
		// Quitting the application logs both end events with end_type application_quit.
		Run("quit");
		Assert.Contains("EVENT : Level End 1-1 => episode_id:1  level_id:1  end_type:application_quit", Log);
		Assert.Contains("EVENT : LevelEndPathTimes 1-1 => episode_id:1  level_id:1  end_type:application_quit", Log);
	}

	[Fact]
	public void WinSavesStarsAndOpensAndLoadsTheNextLevel()
	{
		EnterLevel11();
		Draw(-700, 300, 700, 300);
		Draw(-700, -300, 700, -300);
		Run("frames 300");
		Assert.Contains("end_type:level_win  playthrough:1  deletion_per_stage:0  player_stars_collected:3", Log);
		Assert.Equal("Level1-2", Application.loadedLevelName);
		Assert.Contains("EVENT : Start Level 1-2", Log);
		// The win saves 3 stars for 1-1 and opens 1-2.
		Assert.Equal(3, PlayerPrefs.GetInt("Stars_1-1"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelOpen_1-2"));
	}

	[Fact]
	public void LevelEndReportsDrawAchievementsFromSavedPathLengths()
	{
		// Seeded at 95, the length grows by 7 for this 1400-unit drag, as the escape test below
		// shows from 0, giving 102.
		PlayerPrefs.SetFloat("PathLength_Gluon", 95);
		EnterLevel11();
		Draw(-700, 300, 700, 300);
		Run("key escape", "frames 20", "key escape", "frames 40");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(102, PlayerPrefs.GetFloat("PathLength_Gluon"), 3);
		// At 102 the Gluon achievement is at 100%, but Social refuses it; Muon drew nothing, so
		// its achievement is at 0%.
		Assert.Contains("Achievement YOUR_ACHIEVEMENT_ID_GLUONDRAW100 at 100% not reported", Log);
		Assert.Contains("Achievement YOUR_ACHIEVEMENT_ID_MUONDRAW100 at 0% not reported", Log);
		// Escape while the level comes in.
		Click(-700, 220);
		Run("frames 90", "key escape");
		// Escape during the level's entry still logs a second Level End.
		Assert.Equal(2, Log.Split('\n').Count(l => l.StartsWith("EVENT : Level End 1-1")));
	}

	[Fact]
	public void EscapeWhileAWonStageEndsLogsNoSecondLevelEnd()
	{
		EnterLevel11();
		Draw(-700, 300, 700, 300);
		Draw(-700, -300, 700, -300);
		Run("key escape");
		// The win has already logged its Level End, so the escape adds none.
		Assert.Single(Log.Split('\n'), l => l.StartsWith("EVENT : Level End 1-1"));
		Assert.Equal(7, PlayerPrefs.GetFloat("PathLength_Gluon"), 3);
	}

	[Fact]
	public void OneCharacterInItsExitIsNoWin()
	{
		EnterLevel11();
		// Muon stops at x 300, short of its exit, so Gluon alone reaching its exit brings no win
		// and saves nothing.
		Draw(-700, -300, 300, -300);
		Draw(-700, 300, 700, 300);
		Run("frames 120");
		Assert.DoesNotContain("Level End", Log);
		Assert.False(PlayerPrefs.HasKey("Stars_1-1") || PlayerPrefs.HasKey("LevelOpen_1-2"));
		Assert.Equal("Level1-1", Application.loadedLevelName);
	}
}
