// Stand-in for the Unity engine's static services: time, levels, screen, input, preferences, resources, log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Time values change only when the host sets them, and nothing here advances them. Level loads
	/// run through the host's end-of-frame and timer queues, and assets and levels come from the
	/// host's tables.
	/// </summary>
	public static class Time
	{
		public static float time, deltaTime, fixedTime, unscaledDeltaTime, realtimeSinceStartup;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
		static float scale = 1f;
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
		internal static void Reset() { time = deltaTime = fixedTime = unscaledDeltaTime = realtimeSinceStartup = 0f; frameCount = 0; scale = 1f; fixedDeltaTime = 0.02f; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WebGLPlayer }

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Application
	{
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; } = "";
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isLoadingLevel { get; private set; }
		internal static void Reset() { loadedLevel = 0; loadedLevelName = ""; isLoadingLevel = false; }

		public static void LoadLevel(int index) { Host.AtEndOfFrame(() => Load(index)); }
		/// <summary>
		/// An unknown name throws from First here, unlike Unity, which logs an error and loads
		/// nothing.
		/// </summary>
		public static void LoadLevel(string name) { LoadLevel(Host.levelNames.First(p => p.Value == name).Key); }
		/// Loads over a few frames: progress climbs, then the level is built and isDone turns true.
		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation();
			isLoadingLevel = true;
			Host.Timer step = null;
			step = Host.Queue(0.05f, () =>
			{
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
				if (op.progress < 0.9f) return;
				step.done = true;
				Host.AtEndOfFrame(() => { Load(index); op.progress = 1f; op.isDone = true; });
			}, 0.05f);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(Host.levelNames.First(p => p.Value == name).Key); }

		static void Load(int index)
		{
			foreach (GameObject go in Scene.objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) Scene.DestroyNow(go);
			loadedLevel = index;
			loadedLevelName = Host.levelNames.TryGetValue(index, out string n) ? n : "";
			isLoadingLevel = false;
			if (Host.levels.TryGetValue(index, out Action build)) Host.Build(build);
			else Debug.LogError("Level " + index + " couldn't be loaded: it is not in the build settings");
		}
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool lockCursor;

	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Touch[] touchList = new Touch[0];
		public static Vector3 mousePosition;
		public static Touch[] touches { get { return touchList; } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		internal static void Reset() { touchList = new Touch[0]; mousePosition = Vector3.zero; }
	}

	/// A real key/value store, kept for the process.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	public static class Resources
	{
		/// An asset the host registered under the path; otherwise a blank placeholder of the asked
		/// (or the folder's) kind, named after the file.
		public static Object Load(string path) { return Load(path, null); }
		public static Object Load(string path, Type type)
		{
			if (Host.assets.TryGetValue(path, out Object asset)) return type == null || type.IsInstanceOfType(asset) ? asset : null;
			if (type == null || type == typeof(Object)) type = Host.kinds.FirstOrDefault(k => path.StartsWith(k.folder)).type;
			if (type == null || type == typeof(GameObject) || type.IsAbstract) return null;
			var blank = (Object)Activator.CreateInstance(type, true);
			blank.name = path.Substring(path.LastIndexOf('/') + 1);
			Host.assets[path] = blank;
			return blank;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// Nothing is freed; the operation is already done when returned, unlike Unity's, which
		/// completes over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public static class Debug
	{
		/// Where the log goes; nowhere unless the host points it somewhere.
		public static TextWriter log;
		public static void Log(object message) { log?.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { log?.WriteLine("Warning: " + message); }
		public static void LogError(object message) { log?.WriteLine("Error: " + message); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// String hashes are randomised per process in .NET, so unlike Unity's identifier this can
		/// change between runs on the same machine.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName.GetHashCode().ToString("x8"); } }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class RPC : Attribute { }
}
