/*
 * Main hooks Print into Engine.log before anything else runs, registers the scene builders and
 * refuses an unknown start name. It then loads the scene and runs one frame, and afterwards hands
 * each input line to Run until a quit command or the end of input. Each command sets input through
 * Engine and then steps a fixed number of frames, so the game's reactions are logged while Run is
 * still working. Print and Flush share lastLine and repeats, and Main flushes after every command
 * so that a repeat count never runs on into the next command's output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the engine's part: loads the scene that the argument names (Title by default), then turns
/// each line of standard input into input for the frames that it runs.
/// </summary>
public static class Program
{
	/// <summary>
	/// Printed at start-up, for an unknown command and for a command whose arguments are missing or
	/// do not parse.
	/// </summary>
	const string USAGE = "commands: key Space|Escape, press NAME, hold NAME VALUE, click X Y, gui N, pads N, wait SECONDS, show, quit";

	/// <summary>
	/// Null means the next logged line is printed whatever it says.
	/// </summary>
	static string lastLine;
	static int repeats;

	public static void Main(string[] args)
	{
		Engine.log = Print;
		string level = args.Length > 0 ? args[0] : "Title";
		Scenes.Register();
		// Engine.Load indexes its builders directly and would throw on an unknown name, so the
		// name is checked first.
		if (!Engine.Knows(level))
		{
			Console.WriteLine("no scene named " + level);
			return;
		}
		Start(level);
		Console.WriteLine(USAGE);
		string line;
		// The && stops Run from being called once ReadLine returns null at the end of input.
		while ((line = Console.ReadLine()) != null && Run(line))
		{
			Flush();
		}
		Flush();
	}

	/// <summary>
	/// Loads a scene and runs its first frame.
	/// </summary>
	public static void Start(string level)
	{
		// Load builds and awakens the scene; the Step that follows gives its behaviours Start and
		// a first frame before any command arrives.
		Engine.Load(level);
		Engine.Step();
	}

	/// <summary>
	/// Runs one command; false once it is quit.
	/// </summary>
	public static bool Run(string line)
	{
		// Without RemoveEmptyEntries, doubled spaces would give empty words; a blank line gives no
		// words and falls to the empty case.
		string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (word.Length == 0 ? "" : word[0])
			{
			case "":
				break;
			case "key":
				// Enum.Parse throws ArgumentException for a name KeyCode lacks. Input.Clear runs
				// at the end of every Step, so the key is seen in the first frame only, and the
				// second frame lets a scene loaded at the end of that first frame start.
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), word[1]));
				Frames(2);
				break;
			case "press":
				// The value goes from 0 to 1, so SetInput marks the button down for the first
				// frame; setting it back to 0 releases it for the second.
				Engine.SetInput(word[1], 1);
				Engine.Step();
				Engine.SetInput(word[1], 0);
				Engine.Step();
				break;
			case "hold":
				// The value stays until another hold or press changes it; "hold Fire 0" releases
				// it.
				Engine.SetInput(word[1], Number(word[2]));
				Frames(2);
				break;
			case "click":
				// The button goes down in the first frame and comes up in the second, at the same
				// position both times.
				Engine.SetMouse(Number(word[1]), Number(word[2]), true, false);
				Engine.Step();
				Engine.SetMouse(Number(word[1]), Number(word[2]), false, true);
				Engine.Step();
				break;
			case "gui":
				// The index refers to Engine.controls as the last OnGUI pass drew them (listed by
				// show). Step resets it after OnGUI, so it applies to the first of the two frames
				// only.
				Engine.clickControl = int.Parse(word[1]);
				Frames(2);
				break;
			case "pads":
				Engine.SetPads(int.Parse(word[1]));
				break;
			case "wait":
				// Seconds are converted to 0.02 s frames, so "wait 1.5" runs 75 frames; a negative
				// time runs none.
				Frames((int)Math.Round(Number(word[1]) / Time.deltaTime));
				break;
			case "show":
				Show();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine(USAGE);
				break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			// Only missing words, bad numbers and unknown key names land here; any other exception
			// ends the program.
			Console.WriteLine(USAGE);
		}
		return true;
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same in every locale.
	/// </summary>
	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Step();
		}
	}

	/// <summary>
	/// Prints the scene as a player would see it, and the saved settings.
	/// </summary>
	static void Show()
	{
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "scene {0} at {1:0.00} s", Application.loadedLevelName, Time.time));
		// Objects lists only active objects in the scene, so prefabs and inactive children are
		// left out.
		foreach (GameObject g in Engine.Objects())
		{
			var parts = new List<string>();
			GUITexture picture = g.GetComponent<GUITexture>();
			if (picture != null && picture.enabled)
			{
				Rect r = picture.pixelInset;
				parts.Add(string.Format(CultureInfo.InvariantCulture, "picture {0} at x {1}-{2}, y {3}-{4}{5}", picture.texture, r.x, r.x + r.width, r.y, r.y + r.height, picture.color.a < 1 ? ", alpha " + picture.color.a : ""));
			}
			GUIText guiText = g.GetComponent<GUIText>();
			if (guiText != null && guiText.enabled)
			{
				parts.Add("text \"" + guiText.text + "\" size " + guiText.fontSize);
			}
			TextMesh textMesh = g.GetComponent<TextMesh>();
			if (textMesh != null)
			{
				parts.Add("text \"" + textMesh.text + "\" size " + textMesh.characterSize.ToString("0.00", CultureInfo.InvariantCulture));
			}
			Renderer renderer = g.GetComponent<Renderer>();
			// A TrailRenderer, which GetComponent<Renderer> can return here, is not listed as
			// drawn.
			if (renderer != null && renderer.enabled && !(renderer is TrailRenderer))
			{
				parts.Add("drawn " + renderer.material.mainTexture + " " + renderer.material.color);
			}
			Avatar avatar = g.GetComponent<Avatar>();
			if (avatar != null)
			{
				parts.Add("player " + avatar.NoPlayer + (avatar.IsHunter ? ", hunter" : "") + (avatar.Dead ? ", dead" : ""));
			}
			if (g.GetComponent<Camera>() != null)
			{
				parts.Add("camera");
			}
			if (parts.Count > 0)
			{
				// A position is printed only when the object has neither a GUITexture nor a
				// GUIText, enabled or not.
				Console.WriteLine("  " + g.name + (picture == null && guiText == null ? " " + g.transform.position : "") + ": " + string.Join("; ", parts));
			}
		}
		// These indices are the ones "gui N" takes.
		for (int i = 0; i < Engine.controls.Count; i++)
		{
			Console.WriteLine("  gui " + i + ": " + Engine.controls[i]);
		}
		var prefs = new List<string>();
		foreach (KeyValuePair<string, int> pref in Engine.SavedPrefs())
		{
			prefs.Add(pref.Key + "=" + pref.Value);
		}
		Console.WriteLine("  saved: " + (prefs.Count > 0 ? string.Join(" ", prefs) : "nothing"));
	}

	/// <summary>
	/// Prints what the game reports; a line repeated at once is counted, not printed again.
	/// </summary>
	static void Print(string line)
	{
		if (line == lastLine)
		{
			repeats++;
			return;
		}
		// Flushing first puts a repeat count directly under the line it counts.
		Flush();
		Console.WriteLine(line);
		lastLine = line;
	}

	static void Flush()
	{
		if (repeats > 0)
		{
			Console.WriteLine("  (" + repeats + " more times)");
		}
		repeats = 0;
		// Clearing lastLine means the same message printed after a flush appears again instead of
		// being counted.
		lastLine = null;
	}
}
