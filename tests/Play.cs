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

	public static IEnumerable<GUIRecord> Drawn(string content) { return Host.Screen.Where(r => r.content == content); }

	public static bool Shows(string content) { return Drawn(content).Any(); }

	/// <summary>Taps the middle of the first control showing that content (or style).</summary>
	public static void Tap(string content)
	{
		Rect r = Host.Screen.First(g => g.content == content || g.style == content).rect;
		Host.Tap(r.x + r.width / 2, r.y + r.height / 2);
	}
}
