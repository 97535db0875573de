/*
 * Menu tests cover the world pages of level buttons, moving between worlds by swipe or arrow, the
 * gate popup and its buttons, and the scene that loads after a win. MenuTest finds a button by
 * world and level number. Its PopUp clicks the right arrow, waits for the slide and clicks the
 * first level of the world it lands on, which opens that world's gate popup. Most tests seed
 * PlayerPrefs before the first frame runs, then compare log lines, prefs, button states and popup
 * position.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// Menu helpers: a level button, a gate popup.
public abstract class MenuTest : GameTest
{
	protected static LevelButton Button(int w, int l)
	{
		// First throws when the world has no button with that level number.
		return Find("World #" + w + " buttons").GetComponentsInChildren<LevelButton>().First(b => b.LvlSettings.LevelNumber.lvl == l);
	}

	/// The right arrow so many times, then a click on that world's first level.
	protected void PopUp(int arrows)
	{
		// Click(950, 0) hits the right arrow; 120 frames let the page slide in and 60 let the
		// popup open.
		for (int i = 0; i < arrows; i++) Click(950, 0);
		Run("frames 120");
		Click(-700, 220);
		Run("frames 60");
	}
}

public class MenuTests : MenuTest
{
	[Fact]
	public void MenuOpensOnTheSavedWorldShiftsBySwipeOrArrowsAndLoadsThumbs()
	{
		PlayerPrefs.SetInt("NextMenuWorld", 2);
		PlayerPrefs.SetInt("Stars_1-2", 3);
		Run("frames 1");
		Assert.Equal("thumb placeholder", Button(1, 2).Thumb.sprite.name);
		Vector3 b = Button(2, 7).transform.position;
		// With world 2 centred, button 2-7 sits at (-350, 0) and worlds 1 and 3 sit one page away,
		// at -2300 and 2300.
		Assert.Equal((-350f, 0f), (b.x, b.y));
		Assert.Equal((-2300f, 2300f), (Find("World #1 buttons").transform.position.x, Find("World #3 buttons").transform.position.x));
		// The saved 3 stars of level 1-2 show padded to two digits.
		Assert.Equal("03/270", Find("StarsOSF").GetComponent<TextMesh>().text);
		// A drag from screen x 324 to 924 is a swipe to the right, which goes back one world to
		// world 1.
		Run("down 324 768", "move 624 768", "up 924 768");
		Assert.Equal(1, PlayerPrefs.GetInt("NextMenuWorld"));
		// The left arrow and its partner object hide on the first world.
		Assert.False(Find("ArrowLeft").renderer.enabled);
		Assert.False(Find("ArrowLeft").GetComponent<DebugSwipeWorldButton>().another.activeSelf);
		// Quickly back to 2 and on to 3: world 3 is built again while its first thumbnails wait.
		Click(950, 0);
		Click(950, 0);
		Run("frames 120");
		Assert.InRange(Find("World #3 buttons").transform.position.x, -10, 10);
		Assert.DoesNotContain(Find("World #3 buttons").GetComponentsInChildren<SpriteRenderer>(), t => t.sprite.name == "thumb placeholder");
		// Three more arrows go from world 3 to world 6, the last, where the right arrow hides.
		for (int i = 0; i < 3; i++) Click(950, 0);
		Run("frames 120");
		Assert.Equal(6, PlayerPrefs.GetInt("NextMenuWorld"));
		Assert.False(Find("ArrowRight").renderer.enabled);
		Assert.True(Find("ArrowLeft").renderer.enabled);
	}

	[Fact]
	public void OpenLevelLoadsGreyAndGatedOnesLogTheirStateAndTheGatePopsUp()
	{
		Run("frames 5");
		// A click on a grey button only logs its state, and the menu stays.
		Click(0, 220);
		// World 2's first level is behind a soft gate, so the click logs it as locked and pops the
		// gate up.
		PopUp(1);
		Assert.Contains("Select Level 1-3 => episode_id:1  level_id:3  button_state:grayed", Log);
		Assert.Contains("Select Level 2-1 => episode_id:2  level_id:1  button_state:locked  locked_by_gate_level_id:1", Log);
		Assert.Contains("Gate Show => episode_id:2  level_id:1  total_player_stars_collected:0  gate_type:Soft  origin:from_click", Log);
		Assert.InRange(MenuPopup.i.transform.position.y, 0, 5);
		// Click(600, 400) closes the popup; Click(-950, 0) then goes back to world 1 to open level
		// 1-1.
		Click(600, 400);
		Click(-950, 0);
		Run("frames 120");
		Click(-700, 220);
		Run("frames 150");
		Assert.Contains("Select Level 1-1 => episode_id:1  level_id:1  button_state:open", Log);
		Assert.Equal("Level1-1", Application.loadedLevelName);
	}

	[Fact]
	public void GatePopupsShowKeysCloseOpenByCheatsAndPopUpAfterAWin()
	{
		// The seed opens 1-15, the level clicked next at (700, -220).
		PlayerPrefs.SetInt("LevelOpen_1-15", 1);
		Run("frames 5");
		Click(700, -220);
		Run("frames 150");
		foreach (int y in new[] { 300, -300 })
			Run("down " + At(-700, y), "move " + At(700, y), "frames 30", "up " + At(700, y));
		Run("frames 300");
		MenuPopup p = MenuPopup.i;
		// Three stars are short of the soft gate, so the popup comes up on its own after the win.
		Assert.Contains("level_id:1  total_player_stars_collected:3  gate_type:Soft  origin:from_level", Log);
		Assert.True(p.SoftGate.activeSelf);
		Assert.Equal("03/30", p.SoftGateStarLabel.text);
		Click(600, 400);
		Run("frames 60");
		Assert.Contains("Gate Cancelled => episode_id:2", Log);
		// A y above 1600 means the popup has slid off screen.
		Assert.True(p.transform.position.y > 1600);
		PopUp(1);
		// This popup button opens the gate without stars, so 2-1 loses its lock.
		Click(300, -200);
		Assert.False(Button(2, 1).Lock.activeSelf);
		Settings.NoAds = true;
		PopUp(1);
		Assert.Equal(new[] { "$1.99", "$4.99", "$0.99" }, new[] { p.WorldOpenPrice.text, p.AllOpenPrice.text, p.NoAdsPrice.text });
		Assert.False(p.NoAdsButton.activeSelf);
		// With ads already off, the no-ads button hides; this button then opens world 3 up to its
		// level 15.
		Click(-600, 400);
		Assert.False(Button(3, 1).Lock.activeSelf);
		Assert.Equal(Analytics.LevelButonState.open, Button(3, 15).state);
	}

	[Fact]
	public void ShareAndInviteAreLoggedAndRefusedBySocial()
	{
		Run("frames 5");
		PopUp(1);
		Click(-300, -200);
		Assert.Contains("FB Share => episode_id:2  level_id:1", Log);
		Assert.Equal("Not signed in", MenuPopup.i.MsgText.text);
		Assert.False(MenuPopup.i.OKButton.activeSelf);
		Click(600, 400);
		PopUp(0);
		Click(0, -200);
		Assert.Contains("FB Invite Friends => episode_id:2  level_id:1", Log);
		// A refused invite leaves the gate locked.
		Assert.True(Button(2, 1).Lock.activeSelf);
	}

	[Fact]
	public void AClosedGateLocksBeforeOpenOrSavedOpenThenSavedOpensElseGrey()
	{
		PlayerPrefs.SetInt("LevelOpen_2-1", 1);
		PlayerPrefs.SetInt("LevelOpen_1-3", 1);
		Run("frames 5");
		LevelButton gated = Button(2, 1);
		// A saved open level behind a closed gate still counts as locked.
		Assert.True(gated.isLevelOpen);
		Assert.Equal(Analytics.LevelButonState.locked, gated.state);
		Assert.True(gated.Lock.activeSelf);
		Assert.Equal(Analytics.LevelButonState.open, Button(1, 3).state);
		Assert.True(Button(1, 3).Thumb.enabled);
		// Level 1-4 has no saved open key, so it is grey and shows no thumbnail.
		Assert.Equal(Analytics.LevelButonState.grayed, Button(1, 4).state);
		Assert.False(Button(1, 4).Thumb.enabled);
		PlayerPrefs.SetInt("GateOpen_2-1", 1);
		// The saved gate state is read by RefreshAllGates, and the buttons are updated by the
		// refresh event.
		Settings.RefreshAllGates();
		EventManager.RaiseRefreshMenu();
		Assert.Equal(Analytics.LevelButonState.open, gated.state);
		Assert.False(gated.Lock.activeSelf);
	}

	[Fact]
	public void NextLevelIsNextInOrderThenNextWorldsFirstElseTheMenu()
	{
		SaveManager.SetNextLevelOpen(new LevelNumber(1, 15));
		SaveManager.SetNextLevelOpen(new LevelNumber(6, 15));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelOpen_2-1"));
		// After the last level, 6-15, no key is written for any level.
		Assert.False(PlayerPrefs.HasKey("LevelOpen_1-1"));
		Run("frames 100");
		Assert.Equal("Level1-2", After(1, 1));
		// With no stars, finishing 1-15 goes back to the menu with the soft gate of 2-1 up.
		Assert.Equal("MainMenu", After(1, 15));
		Assert.Single(Host.SceneObjects, g => g.GetComponent<MenuPopup>() != null);
		Assert.True(MenuPopup.i.SoftGate.activeSelf);
		Assert.Same(Settings.GetGate(new LevelNumber(2, 1)), MenuPopup.i.currGate);
		Click(600, 400);
		// Ten levels at 3 stars each make 30 stars, enough for that gate, so 1-15 now leads to
		// 2-1.
		for (int l = 1; l <= 10; l++) SaveManager.SetStarsCollected(new LevelNumber(1, l), 3);
		Assert.Equal("Level2-1", After(1, 15));
		Assert.Equal("MainMenu", After(6, 15));
		Assert.True(MenuPopup.i.transform.position.y > 1600);
	}

	/// The scene loaded after a win of the level.
	string After(int w, int l)
	{
		// Setting CurrLevel stands in for having played the level; the 150 frames cover the
		// transition.
		Settings.CurrLevel = Settings.levels[new LevelNumber(w, l)];
		LevelLoader.LoadNext();
		Run("frames 150");
		return Application.loadedLevelName;
	}
}
