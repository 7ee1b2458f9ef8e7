using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays Unity's part for one run of the game: builds each scene when it loads, runs the frames
/// at a fixed step and turns typed commands into the game's input.
/// </summary>
public class GameHost
{
	public static readonly string[] Levels = { "Title", "Controls", "TheGauntlet", "Test Overworld Map", "You Win", "You Lose" };
	/// <summary>Frames run after each command, so its result shows.</summary>
	public const float SettleSeconds = 0.25f;

	public readonly GauntletStarter.GameMode mode;
	readonly List<string> log = new List<string>();
	int logShown;

	public GameHost(int seed, GauntletStarter.GameMode mode)
	{
		this.mode = mode;
		Engine.Reset();
		UnityEngine.Random.seed = seed;
		Debug.output = line => log.Add(line);
		Application.levelNames = Levels;
		Application.levelBuilder = BuildLevel;
		Engine.building = true;
		Content.Build(mode);
		BuildLevel(0);
		Engine.FinishBuilding();
	}

	public bool Quit { get { return Application.quitRequested; } }
	public string Scene { get { return Levels[Application.loadedLevel]; } }

	void BuildLevel(int level)
	{
		switch (Levels[level])
		{
			case "Title": Scenes.Title(); break;
			case "Controls": Scenes.Controls(mode); break;
			case "TheGauntlet": BattleContent.Gauntlet(); break;
			case "Test Overworld Map": MapContent.Overworld(); break;
			case "You Win": Scenes.Ending("You Win!"); break;
			case "You Lose": Scenes.Ending("You Lose..."); break;
		}
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Quit; i++) Engine.Step();
	}

	public void Wait(float seconds) { Frames(Mathf.CeilToInt(seconds / Engine.frameTime - 0.001f)); }

	/// <summary>Runs one typed command and the settle after it; returns false for an unknown command.</summary>
	public bool Command(string line)
	{
		string[] words = line.Trim().ToLowerInvariant().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		float seconds;
		switch (words[0])
		{
			case "wait":
				if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return false;
				Wait(seconds);
				return true;
			case "hold":
				if (words.Length < 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return false;
				if (!Press(words[1])) return false;
				for (int f = Mathf.Max(1, Mathf.CeilToInt(seconds / Engine.frameTime - 0.001f)); f > 0 && !Quit; f--)
				{
					Press(words[1]);
					Engine.Step();
				}
				break;
			case "quit":
				Application.Quit();
				return true;
			default:
				if (!Press(words[0])) return false;
				Engine.Step();
				break;
		}
		Input.ReleaseAll();
		Wait(SettleSeconds);
		return true;
	}

	static bool Press(string input)
	{
		switch (input)
		{
			case "up": Input.SetAxis("Vertical", 1); return true;
			case "down": Input.SetAxis("Vertical", -1); return true;
			case "right": Input.SetAxis("Horizontal", 1); return true;
			case "left": Input.SetAxis("Horizontal", -1); return true;
			case "select": Input.HoldButton("Select"); return true;
			case "cancel": Input.HoldButton("Cancel"); return true;
			case "shift": Input.HoldButton("LeftShift"); return true;
		}
		return false;
	}

	/// <summary>One compact block read off the game objects, as the screen would show them.</summary>
	public string Status()
	{
		StringBuilder s = new StringBuilder();
		s.AppendFormat(CultureInfo.InvariantCulture, "== {0}  t={1:F2}\n", Scene, Time.time);
		for (; logShown < log.Count; logShown++) s.Append("log: ").Append(log[logShown]).Append('\n');
		foreach (string e in Engine.errors) s.Append("error: ").Append(e.Split('\n')[0]).Append('\n');
		Engine.errors.Clear();
		List<string> texts = VisibleTexts();
		if (texts.Count > 0) s.Append("text: ").Append(string.Join(" | ", texts)).Append(TitleHighlight()).Append('\n');
		MapContent.Status(s);
		BattleContent.Status(s);
		string song = Song();
		if (song != null) s.Append("song: ").Append(song).Append('\n');
		return s.ToString();
	}

	/// <summary>A text shows when its renderer is on and it lies in the view of an enabled camera (160 by 120 units).</summary>
	public static List<string> VisibleTexts()
	{
		GameObject[] all = Engine.AllObjects();
		List<Camera> cameras = all.Select(go => go.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToList();
		List<string> texts = new List<string>();
		foreach (GameObject go in all)
		{
			TextMesh t = go.GetComponent<TextMesh>();
			if (t == null || string.IsNullOrEmpty(t.text)) continue;
			Renderer r = go.GetComponent<Renderer>();
			if (r != null && !r.enabled) continue;
			Vector3 p = go.transform.position;
			if (cameras.Count > 0 && !cameras.Any(c => Mathf.Abs(p.x - c.transform.position.x) <= 80f && Mathf.Abs(p.y - c.transform.position.y) <= 60f)) continue;
			texts.Add(t.text.Replace("\n", " "));
		}
		return texts;
	}

	/// <summary>On the title, the option the highlight flame sits at.</summary>
	static string TitleHighlight()
	{
		MainMenuScreen title = Engine.AllObjects().Select(go => go.GetComponent<MainMenuScreen>()).FirstOrDefault(m => m != null);
		if (title == null) return "";
		Vector3 flame = title.highlightPFX.transform.position;
		bool quit = Vector3.Distance(flame, title.quitGamePFXHere.position) < Vector3.Distance(flame, title.startGamePFXHere.position);
		return quit ? " (highlight: Quit)" : " (highlight: Start)";
	}

	static string Song()
	{
		GameObject jukebox = GameObject.FindGameObjectWithTag("Jukebox_Manager");
		if (jukebox == null || jukebox.audio == null || !jukebox.audio.isPlaying) return null;
		return jukebox.audio.clip.name;
	}

	/// <summary>Reads commands one a line until the input ends or the game quits, printing a status after each.</summary>
	public void Run(TextReader input, TextWriter output)
	{
		output.Write(Status());
		string line;
		while (!Quit && (line = input.ReadLine()) != null)
		{
			if (!Command(line)) output.WriteLine("? commands: up down left right select cancel shift, hold <command> <seconds>, wait <seconds>, quit");
			output.Write(Status());
		}
	}
}
