// Stand-in for Unity's engine services: frames (PlayerLoop.Frame), Time, scenes, Resources, PlayerPrefs (in memory), settings, Debug.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<(float at, Object obj)> destroys = new List<(float, Object)>();

		// Runs one frame of the given length: Start, Update, coroutines, LateUpdate, then the Destroys that are due.
		public static void Frame(float seconds)
		{
			Time.frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Each(b => { if (!b.started) { b.started = true; b.Call("Start"); } });
			Each(b => b.Call("Update"));
			Each(b => b.Resume(), true);
			Each(b => b.Call("LateUpdate"));
			foreach (var due in destroys.Where(d => d.at <= Time.time).ToArray())
			{
				destroys.Remove(due);
				Object.Destroy(due.obj);
			}
		}

		static void Each(Action<MonoBehaviour> action, bool disabledToo = false)
		{
			foreach (MonoBehaviour b in GameObject.scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
				if (b && b.awake && b.gameObject.activeInHierarchy && (disabledToo || b.enabled)) action(b);
		}
	}

	public static class Time
	{
		internal static float time;
		internal static int frameCount;
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path, Type systemTypeInstance) =>
			assets.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;

		// Stand-in only: keeps an asset (a prefab) under a path, out of the scene.
		public static void Put(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject prefab) GameObject.scene.RemoveAll(g => prefab.Tree(true).Contains(g));
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key) => prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static string GetString(string key) => prefs.TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel(int index) => level = index;
		public static int GetQualityLevel() => level;
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static event Action quitting;
		/// <summary>
		/// Quit here only raises quitting and the program keeps running, where Unity's player
		/// exits.
		/// </summary>
		public static void Quit() => quitting?.Invoke();
		public static int loadedLevel => SceneManager.current;
		public static void LoadLevel(int index) => SceneManager.LoadScene(index);
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };

		// Each new name takes the next user layer, from 8.
		public static int NameToLayer(string layerName)
		{
			// Unity gives -1 for a name not set up in its layer settings; this stub never does,
			// and past 24 names it goes beyond layer 31.
			if (!layers.TryGetValue(layerName, out int layer)) layers[layerName] = layer = 8 + layers.Count;
			return layer;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static int current = -1;

		// Stand-in only: adds a scene, built by code, in build order.
		public static void AddScene(string name, Action build) => scenes.Add((name, build));

		public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));

		public static void LoadScene(int sceneBuildIndex)
		{
			// Unity finishes LoadScene in the next frame; this stub swaps the scene inside the
			// call, so the old objects are gone and the new ones awake before it returns.
			foreach (GameObject g in GameObject.scene.ToArray()) Object.Destroy(g);
			current = sceneBuildIndex;
			GameObject.building = true;
			scenes[sceneBuildIndex].build();
			GameObject.building = false;
			foreach (GameObject g in GameObject.scene.ToArray())
				if (g.activeInHierarchy) g.Wake();
		}
	}
}
