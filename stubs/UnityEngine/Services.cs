// Stand-in for the Unity engine's services: Time, Input and touches, Screen, Application with
// scene loading, Resources, Debug and PlayerPrefs in a plain text file. Written from what the
// scripts in src/ call; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>The frame time (1/50 s) times the time scale.</summary>
		public static float deltaTime { get; internal set; }
		/// <summary>Scaled time since the start.</summary>
		public static float time { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		/// <summary>In screen pixels.</summary>
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches => Engine.touches;
		public static Touch GetTouch(int index) => Engine.touches[index];
	}

	public static class Screen
	{
		public static int width => 960;
		public static int height => 640;
		/// <summary>0: this device cannot report it.</summary>
		public static float dpi => 0;
	}

	public class AsyncOperation
	{
		internal string scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate;

		/// <summary>The host stops; PlayerPrefs are saved, as the engine does.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.quit = true;
		}

		/// <summary>The browser's stand-in: prints the address.</summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

		/// <summary>The named scene replaces the current one at the end of a frame, once loaded.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.loading = new AsyncOperation { scene = name };
			return Engine.loading;
		}
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>Kept in a plain text file, one key a line: key, type (i or s), value, tab-separated.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string path;

		internal static void Open(string file)
		{
			path = file;
			values.Clear();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t', 3);
				if (parts.Length < 3) continue;
				values[parts[0]] = parts[1] == "i" ? int.Parse(parts[2]) : parts[2];
			}
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;

		public static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in values)
				lines.Add(pair.Key + "\t" + (pair.Value is int ? "i" : "s") + "\t" + pair.Value);
			File.WriteAllLines(path, lines);
		}
	}
}
