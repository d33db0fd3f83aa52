// Drives the example's scenes as a player would and reads back what the scripts computed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static readonly List<string> log = new List<string>();

	/// <summary>Fresh preferences and platform, then the named scene.</summary>
	public static void Start(string scene, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		Host.SceneLoader = Scenes.Load;
		Host.Log = log.Add;
		Host.Prefs.Clear();
		Host.Platform = platform;
		foreach (KeyCode k in System.Enum.GetValues(typeof(KeyCode))) Host.Release(k);
		Host.Lift();
		Host.Tilt(Vector3.zero);
		log.Clear();
		Host.Load(scene);
	}

	/// <summary>The menu at the page the game scene would ask for, past the welcome's 2.5 s.</summary>
	public static void Menu(MainMenuGUI.ScreenMenu page = MainMenuGUI.ScreenMenu.Welcome, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		Start("splash", platform);
		Level.loadMenuIndex = page;
		Host.Load("mainMenu");
		Host.Frames(130);
	}

	/// <summary>The game scene at the level, up to the race start.</summary>
	public static void Game(int level, RuntimePlatform platform = RuntimePlatform.LinuxPlayer, bool race = true)
	{
		Level.levelNumber = level;
		Host.Platform = platform;
		Host.Load("game");
		if (race) Host.Frames(275);
	}

	public static T[] All<T>() where T : Object { return (T[])Object.FindObjectsOfType(typeof(T)); }

	public static GameObject[] Tagged(string tag) { return All<GameObject>().Where(g => g.tag == tag).ToArray(); }

	/// <summary>Puts the rider at the point and lets one frame run.</summary>
	public static void Ride(Vector3 at, int frames = 1)
	{
		Player.instance.transform.position = at;
		Host.Frames(frames);
	}

	/// <summary>Rides beside the course through every section up to the finish line, and returns it. Half a second a
	/// section, as the stage checks: a jump over more than one stage section at once is not something the rider can do.</summary>
	public static GameObject ToFinish()
	{
		for (int id = 1; id <= Level.instance.sectionCount + 1; id++) {
			LevelSection ahead = All<LevelSection>().Single(s => s.id == id);
			Ride(new Vector3(20, 0, (ahead.start.z + ahead.end.z) / 2), 26);
		}
		return Tagged("Finish").Single();
	}

	public static void TapMain(int button)
	{
		Rect r = Host.Screen.Where(b => b.style.StartsWith("mainButtonsStyle")).ElementAt(button).rect;
		Host.Tap(r.x + r.width / 2, r.y + r.height / 2);
		Host.Frames(1);
	}

	public static IEnumerable<GUIRecord> Drawn(string content) { return Host.Screen.Where(r => r.content == content); }

	public static bool Shows(string content) { return Drawn(content).Any(); }

	/// <summary>Taps the middle of the first control showing that content (or style), then draws the next frame.</summary>
	public static void Tap(string content)
	{
		Rect r = Host.Screen.First(g => g.content == content || g.style == content).rect;
		Host.Tap(r.x + r.width / 2, r.y + r.height / 2);
		Host.Frames(1);
	}
}
