/*
 * Tests of level 1-1's obstacles, reached by drawing paths: the laser that recolours Muon, the
 * pushable block, the triggered and timed doors, the rotating obstacle and the sounds. Trigger and
 * ToExit hold pipe-separated runner lines, split before they are run. Several checks compare an
 * object's state to the controller's sim time, because the motors set colour, door state and
 * position from that time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ObstacleTests : InLevel
{
	/// <summary>
	/// In world units Trigger presses Gluon at (-700, 300), then drags to (-300, 0) and (50, 0);
	/// ToExit then goes to (500, 0) and the exit at (700, 300).
	/// </summary>
	const string Trigger = "down 324 1068|move 724 768|frames 15|move 1074 768|frames 15";
	const string ToExit = "move 1524 768|move 1724 1068|frames 10";

	[Fact]
	public void LaserRecoloursExitShowsUnderPathAndGluonPushesTheBlock()
	{
		EnterLevel11();
		Draw(-700, -300, 700, -300, 33);
		Assert.Equal(Color.red, Tint("Muon"));
		Assert.Equal(Color.white, Line("Muon", "PathLine").material.color);
		// The path line splits at the laser: the part before it stays white and the part after it
		// is red.
		Assert.Equal(Color.red, Line("Muon", "PathLine", 1).material.color);
		Assert.True(Line("Muon", "UnderPath").enabled);
		// Pressed again on its last segment in the exit at the next frame, which has no physics step: it enters again.
		Run("down " + At(630, -300), "frames 3", "up " + At(630, -300));
		Assert.True(Line("Muon", "UnderPath").enabled);
		// Gluon dragged up to y 540 pushes the block to y 630.
		Run("down 324 1068", "move 324 1308", "frames 20");
		Assert.Equal("(-700.0, 630.0, 0.0)", Pos("Block"));
	}

	[Fact]
	public void TriggerOpensTheDoorTimedDoorCountsAndObstacleRotatesWithSimTime()
	{
		EnterLevel11();
		Run(Trigger.Split('|'));
		BoxCollider bars = Find("TriggeredDoor").GetComponentInChildren<BoxCollider>();
		Assert.Equal("2.0", Text("TriggeredDoor"));
		Assert.False(bars.enabled);
		// The open door's bars lose their collider and fade below half alpha.
		Assert.True(bars.renderer.material.color.a < 0.5f);
		Assert.Equal(3, Find("DoorTimer").GetComponentsInChildren<TimerDot>().Length);
		Assert.Equal("1.8", Text("TimedDoor"));
		// The obstacle turns 45 degrees per second of sim time.
		Assert.Equal(45 * C.simTime, Find("RotatingObstacle").transform.eulerAngles.z, 1);
		Run(ToExit.Split('|'));
		Assert.Equal("(700.0, 300.0, 0.0)", Path("Gluon").lastNode.pos.ToString());
	}

	[Fact]
	public void ClipsPlayOnTheirEventsAndPStopsTheMusic()
	{
		EnterLevel11();
		Run(Trigger.Split('|'));
		Run(ToExit.Split('|'));
		Run("up 1724 1068");
		Draw(-700, -300, 100, -300);
		AudioSource a = Find("Persistency").GetComponent<AudioSource>();
		// Except leaves nothing, so every listed clip played at least once.
		Assert.Empty(new[] { "SwitchTouch", "BlueDoorOpen", "BlueDoorClose", "PlayerStageWin", "LaserColoring" }.Except(a.played));
		Run("key p");
		Assert.False(a.isPlaying);
		// A drag from (100, -300) up to (100, 700) is a violation, and it plays its clip even with
		// the music stopped.
		Run("down " + At(100, -300), "move " + At(100, 700), "frames 2");
		Assert.Contains("RedPathViolation", a.played);
	}

	[Fact]
	public void MotorsGiveColourDoorAndPositionAtTheSimTime()
	{
		EnterLevel11();
		// Muon red through the laser, then cut before it: the start colour.
		Run("down " + At(-700, -300), "move " + At(100, -300), "frames 12", "up " + At(100, -300));
		Run("down " + At(-325, -300));
		Assert.Equal(Color.white, Tint("Muon"));
		Run("up " + At(-325, -300));
		// Gluon through the trigger (2.25 s): closed before, open 4 s, closed after.
		Run("down 324 1068", "move 724 768", "frames 2");
		Vector3 muon = Find("Muon").transform.position;
		// The time and Muon's position are read together, two frames into the trigger.
		float t = C.simTime;
		Run("frames 3");
		Assert.Equal("4.0", Text("TriggeredDoor"));
		Run("frames 10", "move 1074 768", "frames 15");
		Assert.Equal("2.0", Text("TriggeredDoor"));
		Run(ToExit.Split('|'));
		Assert.Equal("4.0", Text("TriggeredDoor"));
		Assert.True(Find("TriggeredDoor").GetComponentInChildren<BoxCollider>().enabled);
		// Muon at Gluon's sim time lies between its own nodes.
		var n = Path("Muon").nodes;
		int i = n.FindIndex(x => x.pathTime > t);
		// Example: nodes at 2 s and 3 s with t at 2.25 give a point a quarter of the way from the
		// first to the second.
		Assert.Equal(Vector3.Lerp(n[i - 1].pos, n[i].pos, (t - n[i - 1].pathTime) / (n[i].pathTime - n[i - 1].pathTime)).ToString(), muon.ToString());
	}
}
