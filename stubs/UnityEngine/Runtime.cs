// Stand-in for the game engine: time, screen, input, application, preferences, logging, web requests and the phone APIs.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	/// <summary>One frame is one fixed step of 0.02 s times timeScale.</summary>
	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; private set; }
		public static float deltaTime { get { return 0.02f * timeScale; } }

		internal static void Advance()
		{
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			frameCount++;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 960 by 640, whereas Unity reports the actual window.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
	}

	public enum KeyCode { None, Space, UpArrow, DownArrow, LeftArrow, RightArrow, A, D }

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static Vector3 acceleration { get; internal set; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
		public static bool isWebPlayer { get { return platform == RuntimePlatform.OSXWebPlayer || platform == RuntimePlatform.WindowsWebPlayer; } }
		public static int targetFrameRate;

		/// <summary>The host's scene loader builds the named scene at the next frame (an async load one frame later).</summary>
		public static void LoadLevel(string name) { Engine.pendingScene = name; Engine.pendingFrames = 0; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingScene = name;
			Engine.pendingFrames = 1;
			return Engine.pendingOperation = new AsyncOperation();
		}

		/// <summary>
		/// These three methods only log the URL, the script or the request. Unity opens the
		/// browser, runs the script in the hosting page, or closes the player.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void ExternalEval(string script) { Debug.Log("ExternalEval: " + script); }
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		internal int until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate { }

	/// <summary>Preferences, kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		static T Get<T>(string key, T fallback) { return values.TryGetValue(key, out object v) && v is T t ? t : fallback; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
	}

	/// <summary>A real HTTP GET, made at once: error is null on success, else the reason.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string error;
		public string text = string.Empty;

		public WWW(string url)
		{
			try {
				using HttpResponseMessage response = client.GetAsync(url).Result;
				text = response.Content.ReadAsStringAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.GetBaseException().Message;
			}
		}

		/// <summary>
		/// isDone is always true because the constructor blocks until the response arrives. Unity's
		/// WWW downloads in the background and turns true only when it finishes.
		/// </summary>
		public bool isDone { get { return true; } }
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
		/// <summary>
		/// The model, processor type, both memory sizes and the graphics names are fixed values
		/// here; Unity reports the real hardware.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string processorType { get { return "unknown"; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return 0; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string graphicsDeviceName { get { return "none"; } }
		public static string graphicsDeviceVendor { get { return "none"; } }
		public static string graphicsDeviceVersion { get { return "none"; } }
	}

	public static class iPhoneSettings
	{
		public static bool screenCanDarken = true;
	}

	public enum iPhoneKeyboardType { Default }

	/// <summary>The on-screen keyboard; the host types its answer.</summary>
	public class iPhoneKeyboard
	{
		internal static iPhoneKeyboard open;
		public string text;
		public bool done;

		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			Debug.Log("Keyboard: " + textPlaceholder);
			return open = new iPhoneKeyboard { text = text };
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Only named by a using directive of the menu script.</summary>
	interface ILocalUser { }
}
