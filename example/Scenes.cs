// The editor's part: the prefabs and scenes that the Unity editor would hold, built in code (no art).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Prefabs built once by BuildPrefabs and then read by the scene builders MainMenu, Level and
	/// Player.
	/// </summary>
	static GameObject gameController, timeStamp, finalTimeStamp, guide, obsoleteGuide;
	static ParticleSystem finishParticle;
	/// <summary>
	/// The roots made since the last Activate; Activate empties this list.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();

	#region Helpers
	/// A scene root, inactive until Activate (Awake waits for activation, as for an editor scene).
	static GameObject Root(string name, float x = 0, float y = 0, int layer = 0)
	{
		GameObject g = new GameObject(name);
		// The root is made inactive at once, so no component added afterwards wakes before the
		// scene is complete.
		g.SetActive(false);
		g.transform.position = new Vector3(x, y, 0);
		g.layer = layer;
		// The root is recorded so that the next Activate switches it on.
		roots.Add(g);
		return g;
	}

	static GameObject Prefab(string name)
	{
		// Prefabs are not added to roots, so Activate never switches them on.
		return Host.CreatePrefab(name);
	}

	static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
	{
		GameObject g = new GameObject(name);
		// The child takes its parent's layer and sits at (x, y) relative to the parent, with z
		// zero.
		g.layer = parent.layer;
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// Activates the roots made since the last call, in order (a nested scene load makes its own).
	static void Activate()
	{
		// The list is copied and cleared before anything is activated. A scene load started from
		// an Awake inside the loop therefore fills a fresh list rather than the one being walked.
		GameObject[] now = roots.ToArray();
		roots.Clear();
		foreach (GameObject g in now) g.SetActive(true);
	}

	static MeshRenderer Rend(GameObject g, bool on = true)
	{
		MeshRenderer r = g.AddComponent<MeshRenderer>();
		// With on set to false the renderer still exists but is disabled, and Runner.Dump skips
		// it.
		r.enabled = on;
		return r;
	}

	static BoxCollider Box(GameObject g, float w, float h)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		// Every box gets depth 10 whatever its width and height.
		b.size = new Vector3(w, h, 10);
		return b;
	}

	static TextMesh Text(GameObject parent, string name, float x, float y)
	{
		GameObject g = Child(parent, name, x, y);
		// The text child gets an enabled MeshRenderer along with its TextMesh.
		Rend(g);
		return g.AddComponent<TextMesh>();
	}

	static tk2dSprite Tk(GameObject g, bool on = true)
	{
		// The MeshRenderer goes on before the sprite component; with on false it starts disabled.
		Rend(g, on);
		return g.AddComponent<tk2dSprite>();
	}

	static PropertyList Props(GameObject g)
	{
		return g.AddComponent<PropertyList>();
	}

	/// A block that no path may cross.
	static GameObject Wall(GameObject parent, string name, float x, float y, float w, float h)
	{
		GameObject g = Child(parent, name, x, y);
		Box(g, w, h);
		Rend(g);
		// Box, renderer and the undrawable flag together make a wall.
		Props(g).undrawable = true;
		return g;
	}

	static GameObject Line(string name, int vertices, bool on)
	{
		GameObject g = Prefab(name);
		LineRenderer l = g.AddComponent<LineRenderer>();
		// Path and UnderPath lines start with no vertices. InvalidPath starts with two and is
		// disabled.
		l.SetVertexCount(vertices);
		l.enabled = on;
		return g;
	}

	static void Cam()
	{
		GameObject g = Root("Main Camera");
		g.tag = "MainCamera";
		// The camera is pulled back to z -1000, so objects at z 0 and the level background at z 50
		// lie in front of it.
		g.transform.position = new Vector3(0, 0, -1000);
		Camera c = g.AddComponent<Camera>();
		c.orthographic = true;
		// An orthographic size of 768 is half the view height, so the view spans y -768 to 768.
		c.orthographicSize = 768;
	}
	#endregion

	/// Prefabs, store prices, resources and scenes; called once before the first scene loads.
	public static void Register()
	{
		// Prefabs have to exist first, because MainMenu, Level and Player read the static fields
		// that BuildPrefabs fills.
		BuildPrefabs();
		// Every InAppId value found in the Settings text resource is priced at $1.99; the buy-all
		// and no-ads items get their own prices below.
		foreach (Match m in Regex.Matches(Resources.Load<TextAsset>("Settings").text, "\"InAppId\":\"([^\"]+)\""))
			Unibiller.SetPrice(m.Groups[1].Value, "$1.99");
		Unibiller.SetPrice(C.BuyAllPurchId, "$4.99");
		Unibiller.SetPrice(C.NoAdsPurchId, "$0.99");
		// There are six worlds of fifteen levels each. Every level gets a blank thumbnail under
		// Thumbs/ and the same Level builder, so all 90 level scenes share one layout.
		for (int w = 1; w <= 6; w++)
		{
			GameObject bg = Prefab("World" + w + " background");
			Rend(bg);
			Host.RegisterResource("MenuWorldBackground/World" + w, bg);
			for (int l = 1; l <= 15; l++)
			{
				// Scene names take the form Level2-7 for world 2, level 7; the thumbnail key uses
				// the same name.
				string scene = "Level" + w + "-" + l;
				Host.RegisterResource("Thumbs/" + scene, Host.BlankSprite("thumb " + scene));
				Host.RegisterScene(scene, Level);
			}
		}
		Host.RegisterScene("Persistency", Persistency);
		Host.RegisterScene("MainMenu", MainMenu);
	}

	#region Prefabs
	static void BuildPrefabs()
	{
		// The GameController prefab carries component C, and the colours and prefabs below are set
		// on it.
		gameController = Prefab("GameController");
		C c = gameController.AddComponent<C>();
		c.NoneColor = Color.white;
		c.RedColor = Color.red;
		c.GreenColor = Color.green;
		// Yellow uses the same channels as Unity's Color.yellow.
		c.YellowColor = new Color(1, 0.92f, 0.016f, 1);
		c.BlueColor = new Color(0, 0, 1, 1);

		c.nodePrefab = Prefab("Node");
		c.nodePrefab.AddComponent<Node>();
		c.pathRenderPrefab = Line("PathLine", 0, true);
		c.InvalidPathPrefab = Line("InvalidPath", 2, false);
		c.InvalidPathPrefab.AddComponent<AutoHider>();
		c.UnderPathPrefab = Line("UnderPath", 0, true);

		// The curtain fades out as a stage comes in and back in as it goes.
		c.CurtainPrefab = Prefab("Curtain");
		Rend(c.CurtainPrefab);
		TransitionFader f = c.CurtainPrefab.AddComponent<TransitionFader>();
		f.mainObj = c.CurtainPrefab.transform;
		f.reverse = true;

		// Four walls 100 units thick sit just outside the view. The side walls are at x ±1074 and
		// the top and bottom at y ±818, so their inner edges are at x ±1024 and y ±768, the edge
		// of the camera's height.
		c.StageBounderiesPrefab = Prefab("StageBounderies");
		Wall(c.StageBounderiesPrefab, "Left", -1074, 0, 100, 1736);
		Wall(c.StageBounderiesPrefab, "Right", 1074, 0, 100, 1736);
		Wall(c.StageBounderiesPrefab, "Top", 0, 818, 2248, 100);
		Wall(c.StageBounderiesPrefab, "Bottom", 0, -818, 2248, 100);

		// The two time-out prefabs carry the same component, and both start with their renderer
		// off; only their names differ.
		c.TimeOutOSFPrefab = Prefab("TimeOutOSF");
		Rend(c.TimeOutOSFPrefab, false);
		c.TimeOutOSFPrefab.AddComponent<TimeOutOSF>();
		c.TimeOutOSFTutPrefab = Prefab("TimeOutOSFTut");
		Rend(c.TimeOutOSFTutPrefab, false);
		c.TimeOutOSFTutPrefab.AddComponent<TimeOutOSF>();

		c.MenuPopUpPrefab = Popup();

		c.TimerDot = Prefab("TimerDot");
		c.TimerDot.AddComponent<tk2dSprite>();
		Rend(c.TimerDot);
		c.TimerDot.AddComponent<TimerDot>();

		// The chained assignment stores the prefab on C and keeps a local handle for building its
		// children.
		GameObject lb = c.LevelButtonPrefab = Prefab("LevelButton");
		Box(lb, 300, 200);
		LevelButton b = lb.AddComponent<LevelButton>();
		// The level number sits at the upper left and the star count at the lower right. The
		// thumbnail starts with a blank sprite until a real one is loaded.
		b.NumberText = Text(lb, "Number", -100, 60);
		b.StarsText = Text(lb, "Stars", 100, -60);
		b.Lock = Child(lb, "Lock");
		Rend(b.Lock);
		GameObject thumb = Child(lb, "Thumb");
		b.Thumb = thumb.AddComponent<SpriteRenderer>();
		b.Thumb.sprite = Host.BlankSprite("thumb placeholder");

		timeStamp = Prefab("TimeStamp");
		timeStamp.AddComponent<TimeStamp>();
		Text(timeStamp, "Label", 0, 30);
		finalTimeStamp = Prefab("FinalTimeStamp");
		// FinalTimeStamp keeps a reference to its label; TimeStamp only gets the label as a child.
		finalTimeStamp.AddComponent<FinalTimeStamp>().text = Text(finalTimeStamp, "Label", 0, 30);
		finishParticle = Prefab("FinishParticle").AddComponent<ParticleSystem>();
		guide = Prefab("ResetPathGuide");
		Rend(guide);
		obsoleteGuide = Prefab("ObsoluteGuide");
		Rend(obsoleteGuide);
	}

	static GameObject Button(GameObject parent, string name, float x, float y, MenuPopupButton.Type type)
	{
		GameObject g = Child(parent, name, x, y);
		// Every popup button is 200 by 120 and visible, and carries the action type it stands for.
		Box(g, 200, 120);
		Rend(g);
		g.AddComponent<MenuPopupButton>().type = type;
		return g;
	}

	static GameObject Popup()
	{
		GameObject g = Prefab("MenuPopup");
		MenuPopup p = g.AddComponent<MenuPopup>();
		p.SoftGate = Child(g, "SoftGate");
		p.HardGate = Child(g, "HardGate");
		p.Msgpopup = Child(g, "Msgpopup");
		// The three panels start hidden. Close and DebugUnlockGate hang directly off the popup,
		// outside the panels.
		foreach (GameObject panel in new[] { p.SoftGate, p.HardGate, p.Msgpopup })
		{
			Rend(panel);
			panel.SetActive(false);
		}
		p.SoftGateStarLabel = Text(p.SoftGate, "Stars", 0, 100);
		p.ShareButton = Button(p.SoftGate, "Share", -300, -200, MenuPopupButton.Type.Share);
		p.InviteButton = Button(p.SoftGate, "Invite", 0, -200, MenuPopupButton.Type.Invite);
		Button(p.SoftGate, "StarsCheat", 300, -200, MenuPopupButton.Type.StarsCheat);
		// Each price label is a child of its button, 80 units below the button's centre.
		p.WorldOpenPrice = Text(Button(p.HardGate, "UnlockEpisode", -450, -200, MenuPopupButton.Type.UnlockEpisode), "Price", 0, -80);
		p.AllOpenPrice = Text(Button(p.HardGate, "UnlockAll", -150, -200, MenuPopupButton.Type.UnlockAllEpisodes), "Price", 0, -80);
		p.NoAdsButton = Button(p.HardGate, "NoAds", 150, -200, MenuPopupButton.Type.RemoveAds);
		p.NoAdsPrice = Text(p.NoAdsButton, "Price", 0, -80);
		Button(p.HardGate, "Restore", 450, -200, MenuPopupButton.Type.Restore);
		p.MsgText = Text(p.Msgpopup, "Msg", 0, 100);
		p.OKButton = Button(p.Msgpopup, "OK", 0, -200, MenuPopupButton.Type.OK);
		Button(g, "Close", 600, 400, MenuPopupButton.Type.Close);
		GameObject debug = Child(g, "DebugUnlockGate", -600, 400);
		Box(debug, 200, 120);
		debug.AddComponent<DebugUnlockGate>();
		return g;
	}
	#endregion

	#region Scenes
	static void Persistency()
	{
		GameObject g = Root("Persistency");
		g.AddComponent<AudioSource>().clip = Clip("Music");
		g.AddComponent<MusicPlayer>();
		Sound s = g.AddComponent<Sound>();
		s.LaserColoring = Clip("LaserColoring");
		s.RedPathViolation = Clip("RedPathViolation");
		s.SwitchTouch = Clip("SwitchTouch");
		s.BlueDoorOpen = Clip("BlueDoorOpen");
		s.BlueDoorClose = Clip("BlueDoorClose");
		s.PlayerStageWin = Clip("PlayerStageWin");
		g.AddComponent<InappManager>();
		g.AddComponent<FlurryAnalyticsListener>();
		// Activate comes last, after every component is in place.
		Activate();
	}

	static AudioClip Clip(string name)
	{
		// Each clip has one sample and one channel at 44100 Hz, and is not streamed.
		return AudioClip.Create(name, 1, 1, 44100, false, false);
	}

	static void MainMenu()
	{
		// MenuSettings is given the GameController prefab, not an instance of it.
		Root("MenuSettings").AddComponent<MenuSettings>().GameController = gameController;
		Cam();
		Stage s = Root("Stage").AddComponent<Stage>();
		s.GameController = gameController;
		// Only the menu stage turns CreateBorders off; Level leaves it untouched.
		s.CreateBorders = false;
		GameObject wc = Root("MenuWorldController");
		wc.AddComponent<MenuWorldController>().StarsOSF = Text(wc, "StarsOSF", 0, 650);
		Root("MenuOSFController").AddComponent<MenuOSFController>();
		Root("MenuSwipeController").AddComponent<MenuSwipeController>();
		// The two arrows sit at x ±950, near the side edges, and swipe the worlds left and right.
		Arrow("ArrowLeft", -950, DebugSwipeWorldButton.SwipeType.Left);
		Arrow("ArrowRight", 950, DebugSwipeWorldButton.SwipeType.Right);
		Activate();
	}

	static void Arrow(string name, float x, DebugSwipeWorldButton.SwipeType type)
	{
		// The arrows are roots, so Activate switches them on with the rest of the menu scene.
		GameObject g = Root(name, x, 0);
		Rend(g);
		Box(g, 120, 200);
		DebugSwipeWorldButton b = g.AddComponent<DebugSwipeWorldButton>();
		b.type = type;
		b.circ = Tk(Child(g, "Circle"));
		b.another = Child(g, "Label", 0, -130);
		Rend(b.another);
	}

	/// One layout for every level: straight lanes from each character to its exit, the other pieces
	/// beside them.
	static void Level()
	{
		Cam();
		GameObject title = Root("Text_levelName", 0, 700);
		Rend(title);
		title.AddComponent<TextMesh>();
		// The title slides down from above the view while the stage comes in.
		TransitionAnimator ta = Root("TitleSlide", 0, 950).AddComponent<TransitionAnimator>();
		ta.mainObj = title.transform;
		ta.interpolationType = MathFxType.Hermite;
		GameObject bg = Root("Background");
		// z 50 puts the background behind the stage objects at z 0 as seen from the camera at z
		// -1000.
		bg.transform.position = new Vector3(0, 0, 50);
		Rend(bg);
		bg.AddComponent<TransitionFader>().mainObj = bg.transform;

		GameObject st = Root("Stage");
		Stage s = st.AddComponent<Stage>();
		s.GameController = gameController;
		// Only level stages get TouchInput; the menu stage has none.
		st.AddComponent<TouchInput>();
		Root("StarParker").AddComponent<StarParker>();

		// The characters start on the left at y 300 and y -300, and each exit is straight across
		// at x 700. Only Gluon is set to push.
		Player("Gluon", -700, 300, true);
		Player("Muon", -700, -300, false);
		Exit("ExitGluon", 700, 300);
		Exit("ExitMuon", 700, -300);

		// Three stars at x -350, 0 and 350 lie on Gluon's lane at y 300. They are on layer 2, like
		// the exits, the laser and the door trigger.
		for (int i = -1; i <= 1; i++)
		{
			GameObject star = Root("Star", i * 350, 300, 2);
			Box(star, 100, 100);
			Tk(star);
			Props(star).isStar = true;
			star.AddComponent<StarCollectable>();
		}

		// The red laser stands across Muon's lane at y -300 and is 300 units tall.
		GameObject laser = Root("LaserRed", 0, -300, 2);
		Box(laser, 80, 300);
		Rend(laser);
		PropertyList lp = Props(laser);
		lp.coloring = true;
		lp.triggeredColor = PlayerColor.Red;

		GameObject walls = Root("Walls");
		// One wall centred at y 600 spans x -150 to 150, above Gluon's lane.
		Wall(walls, "Wall", 0, 600, 300, 100);

		GameObject block = Root("Block", -700, 560);
		Box(block, 100, 100);
		Rend(block);
		PropertyList bp = Props(block);
		bp.moovable = true;
		// The mask lets the block move in x and y but not in z.
		bp.moovableMask = new Vector3(1, 1, 0);

		GameObject td = Root("TimedDoor", 300, -580);
		TimedObstacle to = td.AddComponent<TimedObstacle>();
		// The bars of the timed door span y -655 to -505, below Muon's lane; the door is closed
		// for 2 and open for 2.
		to.obstacle = Wall(td, "Bars", 0, 0, 200, 150).transform;
		to.textToDisplay = Text(td, "Countdown", 0, 110);
		to.closedDuration = 2;
		to.openedDuration = 2;

		// The DoorTimer sits below the triggered door and is handed to it, and the trigger at
		// (-300, 0) lists that door. The door's bars stand between the lanes at x 150.
		DoorTimer timer = Root("DoorTimer", 150, -170).AddComponent<DoorTimer>();
		GameObject dg = Root("TriggeredDoor", 150, 0);
		TriggeredDoor door = dg.AddComponent<TriggeredDoor>();
		door.obstacle = Wall(dg, "Bars", 0, 0, 100, 250).transform;
		door.textToDisplay = Text(dg, "Countdown", 0, 170);
		door.openDuration = 4;
		door.doorTimer = timer;
		GameObject trigger = Root("DoorTrigger", -300, 0, 2);
		Box(trigger, 100, 100);
		Rend(trigger);
		trigger.AddComponent<DoorTrigger>().doors = new[] { door };

		GameObject rot = Root("RotatingObstacle", -300, -580);
		// The rotating root gets a Rigidbody alongside RotatingObstacle, and its arm is a 300-wide
		// wall.
		rot.AddComponent<Rigidbody>();
		rot.AddComponent<RotatingObstacle>().rotSpeed = 45;
		Wall(rot, "Arm", 0, 0, 300, 40);

		// The guide container reuses the two guide prefabs built once in BuildPrefabs.
		ResetPathGuideCont guides = Root("ResetPathGuideCont").AddComponent<ResetPathGuideCont>();
		guides.ResetPathGuidePrefab = guide;
		guides.ObsoluteGuidePrefab = obsoleteGuide;
		Activate();
	}

	static void Player(string name, float x, float y, bool pushing)
	{
		GameObject g = Root(name, x, y);
		Box(g, 80, 80);
		GamePlayer p = g.AddComponent<GamePlayer>();
		p.Sprite = Tk(g);
		p.playerHalo = Child(g, "Halo").AddComponent<ParticleSystem>();
		// BackFire sits 40 units left of the centre, which is the left edge of the 80-wide box.
		p.backFire = Child(g, "BackFire", -40, 0).transform;
		GameObject fire = Child(p.backFire.gameObject, "Fire");
		fire.AddComponent<ParticleSystem>();
		fire.AddComponent<ParticleSystemRenderer>();
		// The TimeHalo sprite starts with its renderer disabled.
		p.timeHalo = Tk(Child(g, "TimeHalo"), false);
		p.speed = 200;
		p.pushing = pushing;
		p.RedMaterial = new Material();
		p.NoneMaterial = new Material();
		p.prefabTimeStamp = timeStamp;
		p.prefabFinalTimeStamp = finalTimeStamp;
		p.prefabFinishParticle = finishParticle;
		GameObject col = Child(g, "Collider");
		// Collisions go through a separate child whose sphere radius of 40 matches half the
		// 80-unit box.
		col.AddComponent<SphereCollider>().radius = 40;
		col.AddComponent<PlayerCollisions>();
	}

	static void Exit(string name, float x, float y)
	{
		// Exits are 150 by 150 on layer 2 and marked as exits through their properties.
		GameObject g = Root(name, x, y, 2);
		Box(g, 150, 150);
		Rend(g);
		Props(g).isExit = true;
	}
	#endregion
}
