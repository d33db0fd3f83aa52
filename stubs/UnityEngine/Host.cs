// Stand-in for the game engine: the calls a host program (the example, the tests) makes on it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Builds the named scene; the engine calls it when a scene is loaded.</summary>
		public static Action<string> SceneLoader;

		/// <summary>Every logged line goes here; by default to standard output.</summary>
		public static Action<string> Log = Console.WriteLine;

		public static void Load(string scene)
		{
			Application.LoadLevel(scene);
			Frames(1);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Engine.Frame();
		}

		/// <summary>A tap at a GUI point (origin top left) for one frame.</summary>
		public static void Tap(float x, float y)
		{
			GUI.pointer = new Vector2(x, y);
			GUI.tapped = true;
			Frames(1);
		}

		/// <summary>A touch held at a GUI point until Lift.</summary>
		public static void Touch(float x, float y)
		{
			GUI.pointer = new Vector2(x, y);
			GUI.tapped = GUI.held = true;
		}

		public static void Lift() { GUI.held = false; }
		public static void Hold(KeyCode key) { Input.held.Add(key); }
		public static void Release(KeyCode key) { Input.held.Remove(key); }
		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }
		public static RuntimePlatform Platform { get { return Application.platform; } set { Application.platform = value; } }

		/// <summary>Answers the open keyboard, or the web page's prompt as the page would.</summary>
		public static void Type(string text)
		{
			if (Application.isWebPlayer) {
				GameObject prompt = GameObject.Find("WebPlayerPrompt");
				if (prompt) prompt.SendMessage("OnPrompt", text);
			} else if (iPhoneKeyboard.open != null) {
				iPhoneKeyboard.open.text = text;
				iPhoneKeyboard.open.done = true;
			}
		}

		/// <summary>What the last frame drew.</summary>
		public static IList<GUIRecord> Screen { get { return GUI.lastFrame; } }

		/// <summary>The stored preferences.</summary>
		public static IDictionary<string, object> Prefs { get { return PlayerPrefs.values; } }

		/// <summary>Takes the object and its tree out of the scene: it gets no messages until instantiated.</summary>
		public static T MakePrefab<T>(T obj) where T : Object
		{
			GameObject g = obj as GameObject ?? ((Component)(Object)obj).gameObject;
			foreach (Transform t in g.transform.Tree()) t.gameObject.prefab = true;
			return obj;
		}

		/// <summary>Live, active objects counted by tag.</summary>
		public static IDictionary<string, int> CountByTag()
		{
			return Engine.LiveObjects().Where(g => g.active).GroupBy(g => g.tag).OrderBy(t => t.Key).ToDictionary(t => t.Key, t => t.Count());
		}
	}
}
