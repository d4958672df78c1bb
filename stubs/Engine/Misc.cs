// Stand-in for the Unity engine (not the real one): Time, Application, PlayerPrefs, Debug, Random, Input,
// SystemInfo, Screen and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;

		public static float time
		{
			get { return (float)now; }
		}

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		internal static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			now += (double)dt * timeScale;
		}

		internal static void Reset()
		{
			now = 0;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Application
	{
		static string dataPath;

		public static string persistentDataPath
		{
			get { return dataPath; }
			// Settable here, and setting it reloads PlayerPrefs from that folder; in Unity this
			// property is read-only.
			set {
				dataPath = value;
				PlayerPrefs.Load();
			}
		}

		// Stand-in extra: the folder that holds Scenes/ and Resources/.
		public static string contentPath { get; set; } = AppContext.BaseDirectory;
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevel(string name)
		{
			if (Runtime.inFrame) {
				Runtime.pendingLevel = name;
			} else {
				Runtime.LoadScene(name);
			}
		}

		/// <summary>
		/// Only logs the address and opens nothing, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			StubOut.WriteLine("[url] " + url);
		}

		public static void Quit()
		{
			StubOut.WriteLine("[app] quit");
			Runtime.Quit();
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath
		{
			get { return Application.persistentDataPath == null ? null : Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }

		// File: { "key": { "int": 1 } | { "float": 0.5 } | { "string": "text" } }
		public static void Save()
		{
			string file = FilePath;
			if (file == null) {
				return;
			}
			Dictionary<string, Dictionary<string, object>> data = new Dictionary<string, Dictionary<string, object>>();
			foreach (KeyValuePair<string, object> pair in values) {
				string kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				data[pair.Key] = new Dictionary<string, object> { { kind, pair.Value } };
			}
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
		}

		internal static void Load()
		{
			values.Clear();
			string file = FilePath;
			if (file == null || !File.Exists(file)) {
				return;
			}
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file))) {
				foreach (JsonProperty entry in doc.RootElement.EnumerateObject()) {
					foreach (JsonProperty typed in entry.Value.EnumerateObject()) {
						if (typed.Name == "int") {
							values[entry.Name] = typed.Value.GetInt32();
						} else if (typed.Name == "float") {
							values[entry.Name] = typed.Value.GetSingle();
						} else {
							values[entry.Name] = typed.Value.GetString();
						}
					}
				}
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			StubOut.WriteLine("[log] " + message);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed)
		{
			random = new System.Random(seed);
		}

		public static int Range(int min, int max)
		{
			return min >= max ? min : random.Next(min, max);
		}

		/// <summary>
		/// The maximum is never returned here because NextDouble stays below 1, unlike Unity, whose
		/// float Range includes max.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}

		public static float value
		{
			get { return (float)random.NextDouble(); }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	public static class Input
	{
		internal static bool mouseUp;
		internal static bool escape;

		public static Vector3 mousePosition { get; internal set; }

		/// <summary>
		/// Only button 0 and the Escape key can ever report true here, unlike Unity, which reports
		/// any button or key.
		/// </summary>
		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && escape;
		}

		internal static void Clear()
		{
			mouseUp = false;
			escape = false;
		}
	}

	public static class SystemInfo
	{
		public static bool supportsVibration
		{
			// Always false here, unlike Unity, which reports whether the device can vibrate.
			get { return false; }
		}
	}

	public enum ScreenOrientation
	{
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
	}

	public static class Screen
	{
		static ScreenOrientation current = ScreenOrientation.Portrait;

		public static ScreenOrientation orientation
		{
			get { return current; }
			set {
				current = value;
				StubOut.WriteLine("[screen] orientation " + value);
			}
		}

		internal static void Reset()
		{
			current = ScreenOrientation.Portrait;
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions plain = new JsonSerializerOptions { IncludeFields = true };
		static readonly JsonSerializerOptions pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		/// <summary>
		/// Public properties are written too, since System.Text.Json includes them, unlike Unity's
		/// JsonUtility, which serializes fields only; FromJsonOverwrite likewise sets writable
		/// properties.
		/// </summary>
		public static string ToJson(object obj, bool prettyPrint = false)
		{
			return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain);
		}

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, plain);
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			Type type = objectToOverwrite.GetType();
			using (JsonDocument doc = JsonDocument.Parse(json)) {
				foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
					FieldInfo field = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
					if (field != null) {
						field.SetValue(objectToOverwrite, p.Value.Deserialize(field.FieldType, plain));
						continue;
					}
					PropertyInfo property = type.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
					if (property != null && property.CanWrite) {
						property.SetValue(objectToOverwrite, p.Value.Deserialize(property.PropertyType, plain));
					}
				}
			}
		}
	}
}
