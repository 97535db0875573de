/*
 * Checks that a trip from the menu into a level and back keeps a single controller and a single
 * Persistency object, and logs Start Game once under the current analytics user.
 */
using System.Linq;
using com.cooladata.tracking.sdk.unity;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartMakesTheControllerAndPersistencyOnceAndLogsStartGame()
	{
		Run("frames 5");
		EnterLevel11();
		Run("key escape", "frames 150");

		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Single(Host.SceneObjects, g => g.GetComponent<C>() != null);
		Assert.Single(Host.SceneObjects, g => g.name == "Persistency");
		Assert.Equal(1, Settings.version);
		Assert.Single(Log.Split('\n'), l => l.StartsWith("EVENT : Start Game"));
		// The tracker keeps events from earlier tests, so the last Start Game is this run's.
		TrackedEvent start = CoolaDataTracker.getInstance().events.Last(e => e.Name == "Start Game");
		Assert.Equal(Analytics.CurrentUserId, start.UserId);
	}
}
