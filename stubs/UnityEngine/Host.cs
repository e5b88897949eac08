// Stand-in for the Unity engine's host side, in place of the editor and its scenes: it registers levels,
// prefabs and assets, advances the loop in frames, and delivers trigger messages, input and GUI clicks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public class Timer
		{
			internal float time, rate;
			internal Action action;
			internal string name;
			internal bool done;
		}

		internal static bool buildingAsset;
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Action> endOfFrame = new List<Action>();
		internal static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		internal static readonly Dictionary<int, string> levelNames = new Dictionary<int, string>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly List<(string folder, Type type)> kinds = new List<(string, Type)>();
		internal static readonly List<string> clicks = new List<string>();
		internal static readonly Queue<string> typed = new Queue<string>();
		internal static bool inFrame;
		static float fixedLeft;

		/// What the last OnGUI pass drew: the labels and the buttons' captions.
		public static readonly List<string> GuiLabels = new List<string>();
		public static readonly List<string> GuiButtons = new List<string>();

		/// Registers the builder of a level, as the editor's build settings list its scenes.
		public static void Level(int index, string name, Action build) { levels[index] = build; levelNames[index] = name; }
		/// Registers a prefab that Resources.Load finds under its path; its objects are assets, not in the scene.
		public static GameObject Prefab(string path, Func<GameObject> build)
		{
			bool was = buildingAsset;
			buildingAsset = true;
			try { GameObject go = build(); assets[path] = go; return go; }
			finally { buildingAsset = was; }
		}
		/// Tells what kind of asset a Resources folder holds, as the editor's asset database would.
		public static void Kind(string folder, Type type) { kinds.Insert(0, (folder, type)); }
		/// Builds scene objects as a scene load does: Awake and OnEnable run once all of them are built.
		public static void Build(Action build)
		{
			Scene.deferAwake++;
			try { build(); }
			finally { Scene.deferAwake--; }
			if (Scene.deferAwake == 0) Scene.FlushAwake();
		}

		/// Empties the scene, the timers, the time, the network and the preferences: a fresh start.
		public static void Reset()
		{
			foreach (GameObject go in Scene.objects.ToArray()) if (go.transform.parent == null) Scene.DestroyNow(go);
			Scene.objects.Clear();
			Scene.pendingAwake.Clear();
			timers.Clear(); coroutines.Clear(); endOfFrame.Clear(); clicks.Clear(); typed.Clear();
			GuiLabels.Clear(); GuiButtons.Clear();
			levels.Clear(); levelNames.Clear(); assets.Clear(); kinds.Clear();
			Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Network.Reset(); Application.Reset();
			fixedLeft = 0f;
			Screen.lockCursor = false;
		}

		internal static Timer Queue(float delay, Action action, float repeat = -1f, string name = null)
		{
			if (delay <= 0f && repeat < 0f && name == null) { if (inFrame) endOfFrame.Add(action); else action(); return new Timer { done = true }; }
			var t = new Timer { time = Time.time + delay, rate = repeat, action = action, name = name };
			timers.Add(t);
			return t;
		}
		internal static void AtEndOfFrame(Action action) { if (inFrame) endOfFrame.Add(action); else action(); }

		static IEnumerable<Behaviour> Live()
		{
			foreach (GameObject go in Scene.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Behaviour mb in go.GetComponents<Behaviour>())
						if (mb.awoken) yield return mb;
		}
		static void CallAll(string method, Behaviour[] live = null)
		{
			foreach (Behaviour mb in live ?? Live().ToArray())
				if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Scene.Call(mb, method);
		}

		/// Sends an engine message (OnServerInitialized, OnConnectedToServer...) to every script that has it.
		public static void Broadcast(string message, params object[] args)
		{
			foreach (Behaviour mb in Live().ToArray()) if (!mb.destroyed) Scene.Call(mb, message, args);
		}

		/// Delivers a trigger message between two objects, to the scripts of both, as the physics engine does.
		public static void Enter(GameObject trigger, GameObject other) { Touching("OnTriggerEnter", trigger, other); }
		public static void Stay(GameObject trigger, GameObject other) { Touching("OnTriggerStay", trigger, other); }
		public static void Exit(GameObject trigger, GameObject other) { Touching("OnTriggerExit", trigger, other); }
		static void Touching(string message, GameObject a, GameObject b)
		{
			a.SendMessage(message, b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			b.SendMessage(message, a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
		}

		/// Input for the next frame: touches, the mouse position.
		public static void Touches(params Touch[] touches) { Input.touchList = touches; }
		public static void Mouse(Vector3 position) { Input.mousePosition = position; }
		/// Clicks the GUI button with this caption in the next OnGUI pass; Type fills the next text field.
		public static void Click(string caption) { clicks.Add(caption); }
		public static void Type(string text) { typed.Enqueue(text); }

		/// Advances the loop by a span of simulated time, in frames of dt seconds.
		public static void Advance(float seconds, float dt = 1f / 30f)
		{
			for (float done = 0f; done < seconds - 1e-5f; done += dt) Frame(Math.Min(dt, seconds - done));
		}

		/// One frame: Start, FixedUpdate on the fixed step, Update, invokes, coroutines, LateUpdate, OnGUI, end of frame.
		public static void Frame(float dt = 1f / 30f)
		{
			inFrame = true;
			Scene.FlushAwake();
			Time.frameCount++;
			Time.realtimeSinceStartup += dt;
			Time.unscaledDeltaTime = dt;
			foreach (Behaviour mb in Live().ToArray())
				if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; Scene.Call(mb, "Start"); }
			float scaled = dt * Time.timeScale;
			fixedLeft += scaled;
			Behaviour[] fixedLive = Live().Where(b => Scene.Method(b.GetType(), "FixedUpdate", 0) != null).ToArray();
			while (fixedLeft >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
			{
				fixedLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				CallAll("FixedUpdate", fixedLive);
			}
			Time.deltaTime = scaled;
			Time.time += scaled;
			CallAll("Update");
			foreach (Timer t in timers.ToArray())
			{
				if (t.done || t.time > Time.time + 1e-5f) continue;
				if (t.rate >= 0f) t.time += Math.Max(t.rate, 1e-4f); else t.done = true;
				t.action();
			}
			timers.RemoveAll(t => t.done);
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && !c.endOfFrame && c.waitUntil != null && c.waitUntil()) c.Step();
			CallAll("LateUpdate");
			GuiLabels.Clear(); GuiButtons.Clear();
			CallAll("OnGUI");
			clicks.Clear();
			foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.endOfFrame) c.Step();
			coroutines.RemoveAll(c => c.done);
			inFrame = false;
			while (endOfFrame.Count > 0) { Action a = endOfFrame[0]; endOfFrame.RemoveAt(0); a(); }
			Input.touchList = new Touch[0];
			Network.Frame();
		}
	}
}
