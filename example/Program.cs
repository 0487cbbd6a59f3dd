using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part of loading the game's scenes, then runs frames.
///   dotnet run --project example -- &lt;scene&gt; [seconds]
/// Input lines on standard input, applied at their time since the start:
///   &lt;seconds&gt; axis &lt;name&gt; &lt;value&gt;
///   &lt;seconds&gt; touch &lt;id&gt; &lt;x&gt; &lt;y&gt; &lt;began|moved|ended&gt;   (screen pixels)
/// </summary>
public static class Program {
	// A phone's screen.
	const int ScreenWidth = 960;
	const int ScreenHeight = 640;
	const float Dpi = 326f;
	const float DefaultSeconds = 120f;

	static bool _raceEnded;

	/// <summary>
	/// Resets the engine stand-in to a phone's screen and registers the scenes and the prefabs the
	/// scripts load by name; saved data goes to prefsFile (null keeps it in memory).
	/// </summary>
	public static void SetUp(string prefsFile) {
		Host.Reset();
		Host.SetScreen(ScreenWidth, ScreenHeight, Dpi);
		Host.SetPrefsFile(prefsFile);
		Host.Build(() => {
			Host.RegisterResource("--DONT DESTROY ON LOAD--", Prefabs.Persistent());
			Host.RegisterResource("worldhintarrow", Prefabs.HintArrow());
		});
		Host.RegisterScene("Main_Menu_Android", MenuScene.Build);
		Host.RegisterScene("tutorial", TutorialScene.Build);
		foreach (string stage in SpeedBlazersSettings.GlobalStageNames)
			foreach (string level in SpeedBlazersSettings.GlobalLevelNames) {
				string name = stage + level;
				Host.RegisterScene(name, () => StageScene.Build(name));
			}
		// Loaded before a level is added to it, so it holds nothing.
		Host.RegisterScene("emptyscene", () => { });
		Host.RegisterScene("StartMenu", Prefabs.PlatformSpecificCreator);
	}

	public static int Main(string[] args) {
		float seconds = DefaultSeconds;
		if (args.Length < 1 || args.Length > 2 || args.Length == 2 && !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			Console.Error.WriteLine("usage: dotnet run --project example -- <scene> [seconds]");
			return 2;
		}
		List<KeyValuePair<float, Action>> input;
		try {
			input = ReadInput();
		} catch (FormatException e) {
			Console.Error.WriteLine(e.Message);
			return 2;
		}
		bool untilRaceEnds = args.Length < 2;

		SetUp(Path.Combine(AppContext.BaseDirectory, "prefs.txt"));
		Host.LoadScene(args[0]);
		if (Application.loadedLevelName != args[0])
			return 1;

		MailBox listened = null;
		float time = 0f;
		int next = 0;
		while (time < seconds - 1e-4f && !_raceEnded) {
			for (; next < input.Count && input[next].Key <= time + 1e-4f; next++)
				input[next].Value();
			Host.RunFrame();
			time += Host.FrameTime;
			// The race's mailbox is the scene's; a new scene brings a new one.
			MailBox box = UnityEngine.Object.FindObjectOfType(typeof(MailBox)) as MailBox;
			if (untilRaceEnds && box != null && box != listened) {
				box.PlayerRaceEnds += (name, position) => _raceEnded = true;
				listened = box;
			}
		}
		Console.WriteLine("[start] " + Application.loadedLevelName + " after " + time.ToString("0.0", CultureInfo.InvariantCulture) + " s"
			+ (_raceEnded ? ", the race has ended" : "") + "; " + Host.Errors.Count + " errors logged");
		return 0;
	}

	static readonly Dictionary<string, TouchPhase> Phases = new Dictionary<string, TouchPhase> {
		{ "began", TouchPhase.Began }, { "moved", TouchPhase.Moved }, { "ended", TouchPhase.Ended }
	};

	// Every line of a redirected standard input, as its time and what it sets, in time order.
	static List<KeyValuePair<float, Action>> ReadInput() {
		List<KeyValuePair<float, Action>> lines = new List<KeyValuePair<float, Action>>();
		if (!Console.IsInputRedirected)
			return lines;
		string line;
		while ((line = Console.In.ReadLine()) != null) {
			if (line.Trim().Length == 0)
				continue;
			try {
				lines.Add(Parse(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
			} catch (FormatException) {
				throw new FormatException("not an input line: " + line);
			}
		}
		return lines.OrderBy(l => l.Key).ToList();
	}

	static KeyValuePair<float, Action> Parse(string[] parts) {
		float at = Number(parts[0]);
		if (parts.Length == 4 && parts[1] == "axis") {
			float value = Number(parts[3]);
			return new KeyValuePair<float, Action>(at, () => Host.SetAxis(parts[2], value));
		}
		TouchPhase phase;
		if (parts.Length != 6 || parts[1] != "touch" || !Phases.TryGetValue(parts[5], out phase))
			throw new FormatException();
		int id = int.Parse(parts[2], CultureInfo.InvariantCulture);
		Vector2 position = new Vector2(Number(parts[3]), Number(parts[4]));
		return new KeyValuePair<float, Action>(at, () => Host.SetTouch(id, position, phase));
	}

	static float Number(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
