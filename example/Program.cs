// The example host: loads the scenes the scripts name and reads player commands from standard input.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string first = "splash";
		for (int i = 0; i < args.Length; i++) {
			// The value after "--platform" is parsed case-insensitively into Host.Platform and
			// skipped by the loop. Any other argument replaces the starting scene, so the last
			// such argument wins.
			if (args[i] == "--platform") Host.Platform = Enum.Parse<RuntimePlatform>(args[++i], true);
			else first = args[i];
		}
		// The scene loader is registered before the first Load so that Host can build scenes by
		// name through Scenes.Load.
		Host.SceneLoader = Scenes.Load;
		Host.Load(first);
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Splitting with a limit of two keeps the command word apart from everything after it.
			// "load game Options" gives "load" and "game Options".
			string[] word = line.Trim().Split(' ', 2);
			string rest = word.Length > 1 ? word[1] : string.Empty;
			// Each argument is read with the invariant culture, and a token that does not parse
			// becomes 0. "tap 1.5 x" gives n = [1.5, 0].
			float[] n = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
			switch (word[0]) {
				case "frames": Host.Frames((int)n[0]); break;
				case "tap": Host.Tap(n[0], n[1]); break;
				case "touch": Host.Touch(n[0], n[1]); break;
				case "lift": Host.Lift(); break;
				case "hold": Host.Hold(Enum.Parse<KeyCode>(rest, true)); break;
				case "release": Host.Release(Enum.Parse<KeyCode>(rest, true)); break;
				case "tilt": Host.Tilt(new Vector3(n[0], n[1], n[2])); break;
				case "type": Host.Type(rest); Host.Frames(1); break;
				case "screen": foreach (GUIRecord r in Host.Screen) Console.WriteLine(r); break;
				case "state": State(); break;
				case "prefs": foreach (var p in Host.Prefs) Console.WriteLine(p.Key + " = " + p.Value); break;
				case "load":
					string[] scene = rest.Split(' ');
					// An optional second word picks the main menu screen, and it is stored before
					// the scene loads. "load mainMenu LevelSelection" loads mainMenu with that
					// screen chosen.
					if (scene.Length > 1) Level.loadMenuIndex = Enum.Parse<MainMenuGUI.ScreenMenu>(scene[1], true);
					Host.Load(scene[0]);
					break;
				case "quit": return;
				case "": break;
				default: Console.WriteLine("unknown command: " + word[0]); break;
			}
		}
	}

	static void State()
	{
		// Unity objects test false when absent or destroyed, so each line prints only when its
		// object exists.
		if (Level.instance) {
			// The level number is shown one-based, as the in-race screen shows it.
			Console.WriteLine("level " + (Level.levelNumber + 1) + ": " + Level.instance.gameStatus + ", eggs on course " + Level.instance.eggTotalCount + ", medal " + Level.instance.medal);
		}
		Player p = Player.instance;
		if (p) {
			Console.WriteLine("player at " + p.transform.position + " " + p.status + ", speed " + p.speed.ToString("0.00")
				+ ", score " + p.score + ", lives " + p.lives + ", eggs " + p.eggsCaught + ", gauge " + p.gaugeLevel);
		}
		Console.WriteLine("objects: " + string.Join(", ", Host.CountByTag().Select(t => t.Key + " " + t.Value)));
	}
}
