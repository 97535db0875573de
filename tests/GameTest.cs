using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the example does, on fresh saves, and reads its log.
/// The engine's state is static, so tests run one at a time.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly StringWriter log = new StringWriter();
	readonly TextWriter stdout = Console.Out, stderr = Console.Error;

	protected GameTest()
	{
		Host.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		// Statics that a second start in one process would find from the first.
		Settings.CurrLevel = null;
		Settings.GateToPopupOnMenu = null;
		Settings.AllHardOpen = false;
		Static(typeof(FlurryAnalyticsListener), "_instanceFound").SetValue(null, false);
		Static(typeof(Analytics), "_currUserId").SetValue(null, null);
		Static(typeof(LevelLoader), "leaving").SetValue(null, false);
		var pool = (System.Collections.IList)Static(typeof(NodePool), "nodes").GetValue(null);
		if (pool != null) pool.Clear();
		Console.SetOut(log);
		Console.SetError(log);
		Runner.Setup();
	}

	static FieldInfo Static(Type type, string field)
	{
		return type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic);
	}

	public void Dispose()
	{
		Console.SetOut(stdout);
		Console.SetError(stderr);
		File.Delete(PlayerPrefs.FilePath);
		// The engine logs a script's exception and goes on, as Unity does: here it fails the test.
		Assert.DoesNotContain("Exception", Log);
	}

	protected string Log { get { return log.ToString(); } }

	/// Runs typed lines as the example does.
	protected void Run(params string[] lines)
	{
		foreach (string line in lines) Runner.Execute(line);
	}

	/// Screen pixels of a world point.
	protected static string At(float x, float y)
	{
		return (x + 1024) + " " + (y + 768);
	}

	/// Presses at a world point, drags in steps of a frame each and releases.
	protected void Draw(float x0, float y0, float x1, float y1, int steps = 30)
	{
		Run("down " + At(x0, y0));
		for (int i = 1; i <= steps; i++)
			Run("move " + At(x0 + (x1 - x0) * i / steps, y0 + (y1 - y0) * i / steps));
		Run("up " + At(x1, y1));
	}

	protected void Click(float x, float y)
	{
		Run("down " + At(x, y), "up " + At(x, y));
	}

	/// From the menu into level 1-1, through both transitions.
	protected void EnterLevel11()
	{
		Run("frames 5");
		Click(-700, 220);
		Run("frames 150");
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}
}
