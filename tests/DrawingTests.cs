/*
 * Tests drawing character paths in level 1-1, where a press, a drag and a release build a path of
 * nodes, number labels and lines. The InLevel helpers look objects up by name, and their Pos
 * returns the world position as text. Each test enters the level through the menu first. It then
 * sends pointer and frame lines to the runner and checks the nodes, line vertices, sim time and
 * the parked stars.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// Helpers for tests played inside level 1-1.
public abstract class InLevel : GameTest
{
	/// <summary>
	/// The path object is named after its character, so "Gluon" finds "Path =&gt; Gluon".
	/// </summary>
	protected static PlayerPath Path(string who) { return Find("Path => " + who).GetComponent<PlayerPath>(); }
	protected static LineRenderer Line(string who, string line, int i = 0)
	{
		// Instantiated lines carry the "(Clone)" suffix, so "PathLine" matches "PathLine(Clone)";
		// i picks the i-th such line in child order, and ElementAt throws if there are fewer.
		return Path(who).GetComponentsInChildren<LineRenderer>().Where(l => l.name == line + "(Clone)").ElementAt(i);
	}
	protected static string Text(string obj) { return Find(obj).GetComponentInChildren<TextMesh>().text; }
	protected static Color Tint(string who) { return Find(who).GetComponent<tk2dSprite>().color; }
	/// <summary>
	/// Comparing one-decimal text such as "(100.0, 300.0, 0.0)" avoids float noise in exact
	/// position checks.
	/// </summary>
	protected static string Pos(string obj) { return Find(obj).transform.position.ToString(); }
}

public class DrawingTests : InLevel
{
	[Fact]
	public void DrawingPlacesNodesLabelsAndLineShrinksTheHaloAndReleaseSetsSimTime()
	{
		EnterLevel11();
		// At(-700, 300) is screen "324 1068": the press and a move at the same spot, then a step
		// of 20 units to -680, then a long drag to x 100 over 12 frames.
		Run("down " + At(-700, 300), "move " + At(-700, 300), "move " + At(-680, 300), "move " + At(100, 300), "frames 12");
		PlayerPath p = Path("Gluon");
		Assert.Equal("Gluon Node #001 ", p.nodes[1].name);
		Assert.Equal("(-680.0, 300.0, 0.0)", p.nodes[1].pos.ToString());
		Assert.Equal(new[] { "1", "2", "3" }, p.GetComponentsInChildren<TextMesh>().Select(t => t.text));
		Assert.Equal(p.nodes.Select(n => n.pos), Line("Gluon", "PathLine").vertices);
		Assert.Equal(0.6f, Find("Gluon").GetComponent<GamePlayer>().timeHalo.scale.x, 3);
		Run("up " + At(100, 300));
		// After release the sim time stands at 4 s and Gluon sits at the path's end.
		Assert.Equal(4f, C.simTime, 3);
		Assert.Equal("(100.0, 300.0, 0.0)", Pos("Gluon"));
	}

	[Fact]
	public void RunningOutOfStageTimeTintsAndShowsResetGuidesUntilRelease()
	{
		EnterLevel11();
		// In world units: press at (-700, 300), drag to (500, 450) for 25 frames, then back to
		// (-500, 450) for 25 more, so the stage time runs out mid-drag.
		Run("down 324 1068", "move 1524 1218", "frames 25", "move 524 1218", "frames 25");
		Assert.True(Find("TimeOutOSF(Clone)").renderer.enabled);
		Assert.Equal(2, Host.SceneObjects.Count(g => g.name == "ResetPathGuide(Clone)"));
		Run("up 524 1218");
		Assert.False(Find("TimeOutOSF(Clone)").renderer.enabled);
	}

	[Fact]
	public void PlotterDropsCloseAndInvalidPointsAndClipsToCatchUpAndStageTime()
	{
		EnterLevel11();
		Run("down " + At(-700, 300), "move " + At(-700, 300), "move " + At(-690, 300));
		PlayerPath p = Path("Gluon");
		// A step of only 10 units adds no node, yet the character still follows the pointer to
		// -690.
		Assert.Single(p.nodes);
		Assert.Equal("(-690.0, 300.0, 0.0)", Pos("Gluon"));
		Run("move " + At(-700, -100));
		// The pointer went to y -100, but the node lands at y 225, only 75 units below the
		// previous point.
		Assert.Equal("(-700.0, 225.0, 0.0)", p.nodes[1].pos.ToString());
		Run("frames 10");
		// Muon's body, then the wall: a red line to the pointer and no node.
		foreach (Vector3 to in new[] { new Vector3(-700, -450, 0), new Vector3(300, 700, 0) })
		{
			Run("move " + At(to.x, to.y));
			// The node count stays at 7 for both targets, and the invalid line's second vertex is
			// the pointer itself.
			Assert.Equal(7, p.nodes.Count);
			Assert.True(Line("Gluon", "InvalidPath").enabled);
			Assert.Equal(to, Line("Gluon", "InvalidPath").vertices[1]);
		}
		Run("move " + At(950, -350), "frames 30", "up " + At(950, -350));
		// The duration stops at 10, the level's stage time, however far the drag went.
		Assert.Equal(10f, p.pathDuration, 3);
		// Muon across Gluon's path.
		Run("down " + At(-700, -300), "move " + At(-700, -300), "move " + At(-700, 100));
		// Only Muon's start node is left, and its invalid line is shown.
		Assert.Single(Path("Muon").nodes);
		Assert.True(Line("Muon", "InvalidPath").enabled);
	}

	[Fact]
	public void PressOnANodeCutsThePathAndPutsLaterStarsBack()
	{
		EnterLevel11();
		Run("down " + At(-700, 300), "move " + At(700, 300), "frames 30", "up " + At(700, 300));
		// A full drag along y 300 collects the 3 stars on Gluon's row.
		Assert.Equal(3, StarParker.i.StarsParked);
		// Pressing at (-200, 300), on an existing node, cuts the path there.
		Run("down " + At(-200, 300));
		PlayerPath p = Path("Gluon");
		Assert.Equal(8, p.nodes.Count);
		Assert.Equal(8, Line("Gluon", "UnderPath").vertices.Count);
		Assert.Equal(2.625f, C.simTime);
		// 8 kept nodes plus 12 disabled ones means the path held 20 nodes before the cut.
		Assert.Equal(12, p.nodesHolder.Cast<Transform>().Count(t => t.name.StartsWith("Disabled ~") && !t.gameObject.activeSelf));
		Assert.Equal(new[] { "1", "2" }, p.GetComponentsInChildren<TextMesh>().Select(t => t.text));
		Assert.Equal(1, StarParker.i.StarsParked);
		// The first star stays hidden, as it lies before the cut, and the other two show again.
		Assert.Equal(new[] { false, true, true }, Host.SceneObjects.Where(g => g.name == "Star").Select(g => g.renderer.enabled));
	}

}
