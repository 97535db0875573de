// The Unity player's part: load MainMenu, turn typed lines into input and frames, show what is there.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads commands from the file named by the first argument, or from standard input when none is
/// given, and runs each one through Runner.Execute until the input ends or a quit has been
/// requested.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Runner.Setup();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		// QuitRequested is checked before each read, so once a command sets it no further line is
		// read or run.
		while (!Host.QuitRequested && (line = input.ReadLine()) != null)
			Runner.Execute(line);
	}
}

/// The start that the program and the tests share.
public static class Runner
{
	/// <summary>
	/// Registration has to come first, because the MainMenu scene that LoadFirstScene asks for is
	/// one that Scenes.Register adds.
	/// </summary>
	public static void Setup()
	{
		Scenes.Register();
		Host.LoadFirstScene("MainMenu");
	}

	/// down/move/up X Y (screen pixels, one frame), key NAME (pressed one frame, released the
	/// next), frames N, dump [NAME], quit.
	public static void Execute(string line)
	{
		line = line.Trim();
		// Blank lines and lines starting with # are skipped without being echoed.
		if (line.Length == 0 || line[0] == '#') return;
		// Each command is echoed with a "> " prefix, so its output follows it and the transcript
		// shows what caused which lines.
		Console.WriteLine("> " + line);
		// Runs of spaces count as one separator, so "down   10 20" still gives the three words
		// down, 10 and 20.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
		case "down":
		case "move":
		case "up":
			// The button is held for down and move and released for up; one frame is then run so
			// the change is seen.
			Host.SetMouse(F(w[1]), F(w[2]), w[0] != "up");
			Host.Frame();
			break;
		case "key":
			// The key is pressed for one frame and released for the next, so every key command
			// advances two frames.
			Host.SetKey(w[1], true);
			Host.Frame();
			Host.SetKey(w[1], false);
			Host.Frame();
			break;
		case "frames":
			// A count of zero or less runs no frame, and the loop stops early if a frame requests
			// a quit.
			for (int n = int.Parse(w[1]); n > 0 && !Host.QuitRequested; n--) Host.Frame();
			break;
		case "dump":
			// With no name the whole scene is printed; with one, only matching subtrees are
			// printed.
			Console.Write(Dump(w.Length > 1 ? w[1] : null));
			break;
		case "quit":
			Application.Quit();
			break;
		default:
			// An unknown word is reported and the next line still runs.
			Console.WriteLine("unknown command: " + w[0]);
			break;
		}
	}

	static float F(string s)
	{
		// The invariant culture makes "12.5" parse the same way whatever the system locale is.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// The scene as a tree, one line an object; with a name, only the trees of objects whose name
	/// holds it.
	public static string Dump(string only = null)
	{
		var sb = new StringBuilder();
		// Each object in Host.SceneObjects starts a tree at depth zero; the sequence is copied to
		// a list before the walk starts.
		foreach (GameObject g in Host.SceneObjects.ToList()) Tree(sb, g.transform, 0, only);
		return sb.ToString();
	}

	/// <summary>
	/// When an object matches the filter, its children get a null filter, so its whole subtree
	/// prints. An unmatched object adds no line and no indent, so a match deeper down prints at
	/// that object's depth. With the filter "Price", MenuPopup &gt; HardGate &gt; UnlockEpisode
	/// &gt; Price prints Price at depth 0.
	/// </summary>
	static void Tree(StringBuilder sb, Transform t, int depth, string only)
	{
		GameObject g = t.gameObject;
		bool shown = only == null || g.name.Contains(only);
		if (shown)
		{
			sb.Append(' ', depth * 2).Append(g.name).Append(' ').Append(P(t.position));
			// The z angle is rounded, then reduced mod 360, so 359.6 becomes 360, then 0, and
			// prints nothing, while 90 prints " rot 90".
			int rot = Mathf.RoundToInt(t.eulerAngles.z) % 360;
			if (rot != 0) sb.Append(" rot ").Append(rot);
			if (!g.activeSelf) sb.Append(" inactive");
			TextMesh tm = g.GetComponent<TextMesh>();
			if (tm != null) sb.Append(" \"").Append(tm.text).Append('"');
			foreach (Renderer r in g.GetComponents<Renderer>())
			{
				if (!r.enabled) continue;
				// The word Renderer is dropped from the type name, so a MeshRenderer shows as
				// [Mesh] and a LineRenderer as [Line].
				sb.Append(" [").Append(r.GetType().Name.Replace("Renderer", ""));
				// A white material colour is left out, so only tinted materials add a colour.
				if (r.sharedMaterial != null && r.sharedMaterial.color != Color.white) sb.Append(" color ").Append(C4(r.sharedMaterial.color));
				var lr = r as LineRenderer;
				if (lr != null) sb.Append(' ').Append(string.Join(" ", lr.vertices.Select(P)));
				sb.Append(']');
			}
			SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
			if (sr != null && sr.sprite != null) sb.Append(" sprite ").Append(sr.sprite.name);
			tk2dBaseSprite sp = g.GetComponent<tk2dBaseSprite>();
			if (sp != null && sp.color != Color.white) sb.Append(" tint ").Append(C4(sp.color));
			// Only the x component of the scale is printed, with two decimals.
			if (sp != null && sp.scale != Vector3.one) sb.Append(" scale ").Append(sp.scale.x.ToString("0.00", CultureInfo.InvariantCulture));
			MenuPopup mp = g.GetComponent<MenuPopup>();
			if (mp != null) sb.Append(' ').Append(mp.state);
			ParticleSystem ps = g.GetComponent<ParticleSystem>();
			if (ps != null) sb.Append(ps.isPlaying ? " playing" : " stopped");
			AudioSource au = g.GetComponent<AudioSource>();
			// A playing source gets " playing " before its played list, and any other source gets
			// a single space.
			if (au != null) sb.Append(au.isPlaying ? " playing " : " ").Append("played: ").Append(string.Join(",", au.played));
			sb.Append('\n');
		}
		foreach (Transform c in t) Tree(sb, c, shown ? depth + 1 : depth, shown ? null : only);
	}

	static string P(Vector3 v)
	{
		// Each component is rounded to a whole unit, and z is left out when it rounds to zero:
		// (12.4, -3.6, 0.2) prints (12,-4).
		return "(" + Mathf.RoundToInt(v.x) + "," + Mathf.RoundToInt(v.y) + (Mathf.RoundToInt(v.z) != 0 ? "," + Mathf.RoundToInt(v.z) : "") + ")";
	}

	static string C4(Color c)
	{
		// Each channel gets at most two decimals, with trailing zeros dropped: (1, 0.92, 0.016, 1)
		// prints 1,0.92,0.02,1.
		return string.Format(CultureInfo.InvariantCulture, "{0:0.##},{1:0.##},{2:0.##},{3:0.##}", c.r, c.g, c.b, c.a);
	}
}
