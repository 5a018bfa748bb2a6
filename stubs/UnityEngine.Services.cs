// Stand-in for the Unity engine's platform services (UnityEngine): input, PlayerPrefs kept in a file
// in persistentDataPath, the application, WWW as a real HTTP GET, and the sign-in of Social.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

	public enum TouchPhase { Began }

	public struct Touch
	{
		public TouchPhase phase { get; internal set; }
	}

	/// <summary>Set by the host for the next frame; a tap is a touch that began and the click the engine makes of it.</summary>
	public static class Input
	{
		internal static bool touched, clicked;
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

		public static bool anyKeyDown => clicked || pressed.Count > 0;
		public static int touchCount => touched ? 1 : 0;
		public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Began };
		public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
		public static bool GetKey(KeyCode key) => held.Contains(key);

		/// <summary>"Horizontal" from the right and left arrows, "Vertical" from up and down.</summary>
		public static float GetAxis(string axisName) => axisName == "Horizontal"
			? Axis(KeyCode.RightArrow, KeyCode.LeftArrow) : Axis(KeyCode.UpArrow, KeyCode.DownArrow);

		static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);

		internal static void Tap(bool touch = true) { touched = touch; clicked = true; }

		internal static void EndFrame() { touched = clicked = false; pressed.Clear(); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
			: new Dictionary<string, string>();

		internal static void Reload() => values = null;

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue("int:" + key, out var v) ? int.Parse(v) : defaultValue;
		public static void SetInt(string key, int value) => Values["int:" + key] = value.ToString();
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue("string:" + key, out var v) ? v : defaultValue;
		public static void SetString(string key, string value) => Values["string:" + key] = value;
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
	}

	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, IPhonePlayer, Android, WSAPlayerX86, WSAPlayerX64, WSAPlayerARM }

	public static class Application
	{
		static string dataPath;

		/// <summary>This stand-in is an Android player.</summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string identifier { get; internal set; } = "";

		/// <summary>The folder named by UNITY_PERSISTENT_DATA_PATH, else ./persistent.</summary>
		public static string persistentDataPath
		{
			get => dataPath ?? (persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? "persistent");
			internal set
			{
				dataPath = Path.GetFullPath(value);
				Directory.CreateDirectory(dataPath);
				PlayerPrefs.Reload();
			}
		}

		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	/// <summary>A real HTTP GET through the standard proxy settings (http_proxy), done when made.</summary>
	public sealed class WWW : IDisposable
	{
		public WWW(string url)
		{
			using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
			try
			{
				using var response = client.GetAsync(url).GetAwaiter().GetResult();
				bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
			if (error != null) Debug.LogError("WWW " + url + ": " + error);
		}

		/// <summary>Null after a success; else the failure, and bytes hold what the server sent.</summary>
		public string error { get; }
		public byte[] bytes { get; } = new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public bool isDone => true;
		public void Dispose() { }
	}

	public static class Caching
	{
		public static bool ready => true;
	}

	public static class Social
	{
		public static LocalUser localUser { get; internal set; } = new LocalUser();
	}

	/// <summary>Sign-in stand-in: Authenticate succeeds unless a test sets refuses.</summary>
	public sealed class LocalUser
	{
		internal bool refuses;
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = !refuses;
			callback(authenticated);
		}
	}
}
