// Stand-in for the Unity engine: objects, components, the scene and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the live scene in one list of game objects and calls scripts' engine methods, such as
	/// Awake, OnEnable, OnDisable and OnDestroy, by name through reflection. Instantiate copies a
	/// whole object tree and repoints references inside it, while Awake calls for the copy wait
	/// until the tree is complete. Destroy is queued on the host and later carried out by
	/// DestroyNow.
	/// </summary>
	public class Object
	{
		static int nextId = 1;
		readonly int id = nextId++;
		internal bool destroyed;
		string nameValue = "";
		public virtual string name { get { return nameValue; } set { nameValue = value; } }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Scene.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Scene.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Host.Queue(t, () => Scene.DestroyNow(obj)); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// For a child object this stub marks the root of its hierarchy, whereas Unity keeps
			// only root objects this way and logs a warning for a child.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad, asset, activeSelfValue = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			asset = Host.buildingAsset;
			if (!asset) Scene.objects.Add(this);
			transform = new Transform();
			transform.Attach(this);
			components.Add(transform);
			foreach (Type t in types) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool InScene { get { return !asset && !destroyed; } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was != activeInHierarchy) Scene.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			Scene.Added(c);
			return c;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public T[] GetComponents<T>() where T : class { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			var list = new List<T>();
			foreach (GameObject go in Scene.Tree(this))
				if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
					received |= Scene.Call(mb, methodName, value == null ? new object[0] : new[] { value });
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--) { t = t.parent; match = t != null && t.name == path[i]; }
				if (match && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that no active object carries gives an empty array here whether or not the tag is
		/// defined, whereas Unity throws a UnityException for a tag missing from its tag manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Scene.objects.Where(go => go.activeInHierarchy && go.tag == tag).ToArray(); }

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
	}

	public class Component : Object
	{
		GameObject owner;
		internal virtual void Attach(GameObject go) { owner = go; }
		/// A component's name is its object's name, renames included.
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() where T : class { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return owner.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }

		public Camera camera { get { return owner.camera; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Animation animation { get { return owner.animation; } }
		public AudioSource audio { get { return owner.audio; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public NetworkView networkView { get { return owner.networkView; } }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		internal bool awoken, started;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (gameObject != null && gameObject.activeInHierarchy && awoken) Scene.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Host.Timer> invokes = new List<Host.Timer>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Scene.Method(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Coroutine.Start(this, (IEnumerator)m.Invoke(this, value == null ? new object[0] : new[] { value }), methodName);
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToArray()) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.Where(c => c.routine == routine).ToArray()) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.Timer timer = null;
			timer = Host.Queue(time, () =>
			{
				if (destroyed) return;
				if (Scene.Method(GetType(), methodName, 0) == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				else Scene.Call(this, methodName);
			}, repeatRate, methodName);
			invokes.Add(timer);
			invokes.RemoveAll(t => t.done);
		}
		public void CancelInvoke() { foreach (Host.Timer t in invokes) t.done = true; invokes.Clear(); }
		public void CancelInvoke(string methodName) { foreach (Host.Timer t in invokes.Where(t => t.name == methodName)) t.done = true; invokes.RemoveAll(t => t.done); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// A running coroutine: the host resumes it each frame until its enumerator ends.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal Func<bool> waitUntil;
		internal bool endOfFrame, done;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			owner.coroutines.Add(c);
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}
		internal void Stop() { done = true; owner.coroutines.Remove(this); }
		internal void Step()
		{
			if (done) return;
			waitUntil = null; endOfFrame = false;
			if (!routine.MoveNext()) { Stop(); return; }
			object current = routine.Current;
			if (current is WaitForSeconds wait) { float until = Time.time + wait.seconds; waitUntil = () => Time.time >= until; }
			else if (current is WaitForEndOfFrame) endOfFrame = true;
			else if (current is WWW www) waitUntil = () => www.isDone;
			else if (current is AsyncOperation op) waitUntil = () => op.isDone;
			else if (current is Coroutine inner) waitUntil = () => inner.done;
			else if (current is IEnumerator nested) { Coroutine inner2 = Start(owner, nested, null); waitUntil = () => inner2.done; }
			else { int frame = Time.frameCount; waitUntil = () => Time.frameCount > frame; }
		}
	}

	/// The loaded scene: every live object, the engine's calls by method name, cloning and destroying.
	internal static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int deferAwake;
		internal static readonly List<Behaviour> pendingAwake = new List<Behaviour>();

		internal static MethodInfo Method(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && (m.GetParameters().Length == args || (args == 1 && m.GetParameters().Length == 0)));
			return methods[key] = found;
		}

		/// Calls a script's method by name as the engine does; a method returning IEnumerator starts as a coroutine.
		internal static bool Call(Behaviour target, string name, params object[] args)
		{
			MethodInfo m = Method(target.GetType(), name, args.Length);
			if (m == null) return false;
			object[] pass = m.GetParameters().Length == 0 ? new object[0] : args;
			object result;
			try { result = m.Invoke(target, pass); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator routine && target is MonoBehaviour mb) Coroutine.Start(mb, routine, null);
			return true;
		}

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToArray())
				foreach (GameObject go in Tree(child.gameObject)) yield return go;
		}

		internal static void Added(Component c)
		{
			if (c is Behaviour b && c.gameObject.InScene && c.gameObject.activeInHierarchy) Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (deferAwake > 0) { if (!pendingAwake.Contains(b)) pendingAwake.Add(b); return; }
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "OnEnable");
		}

		internal static void FlushAwake()
		{
			while (pendingAwake.Count > 0)
			{
				Behaviour b = pendingAwake[0];
				pendingAwake.RemoveAt(0);
				if (!b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
			}
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (!go.InScene) return;
			foreach (GameObject g in Tree(go).ToArray())
			{
				if (nowActive != g.activeInHierarchy) continue;
				foreach (Behaviour b in g.GetComponents<Behaviour>())
				{
					if (nowActive) Wake(b);
					else
					{
						if (b.enabled && b.awoken) Call(b, "OnDisable");
						if (b is MonoBehaviour mb) mb.StopAllCoroutines();
					}
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in Tree(go).Reverse().ToArray())
				{
					if (g.activeInHierarchy)
						foreach (Behaviour b in g.GetComponents<Behaviour>()) if (b.enabled && b.awoken) Call(b, "OnDisable");
					foreach (Behaviour b in g.GetComponents<Behaviour>()) if (b.awoken) Call(b, "OnDestroy");
					foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>()) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
				go.transform.SetParentRaw(null);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b && b.awoken) { if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable"); Call(b, "OnDestroy"); }
				if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		/// Instantiate: copies the whole tree of a GameObject with its components; references that pointed
		/// inside the original tree point at the copy's counterparts.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			deferAwake++;
			GameObject copy;
			try
			{
				copy = CopyTree(root, null, map);
				copy.name = root.name + "(Clone)";
				copy.transform.position = position ?? root.transform.position;
				copy.transform.rotation = rotation ?? root.transform.rotation;
				foreach (var pair in map.ToArray())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			finally { deferAwake--; }
			if (deferAwake == 0) FlushAwake();
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject from, Transform parent, Dictionary<object, object> map)
		{
			bool wasAsset = Host.buildingAsset;
			Host.buildingAsset = false;
			var go = new GameObject(from.name) { tag = from.tag, layer = from.layer };
			Host.buildingAsset = wasAsset;
			go.activeSelfValue = from.activeSelfValue;
			map[from] = go;
			map[from.transform] = go.transform;
			if (parent != null) go.transform.SetParentRaw(parent);
			go.transform.localPosition = from.transform.localPosition;
			go.transform.localRotation = from.transform.localRotation;
			go.transform.localScale = from.transform.localScale;
			foreach (Component c in from.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.Attach(go);
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in from.transform.children) CopyTree(child.gameObject, go.transform, map);
			if (parent == null)
				foreach (GameObject g in Tree(go))
					foreach (Component c in g.components) if (c is Behaviour b) Added(b);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			// The walk stops before Behaviour, so its enabled flag is not copied. A clone of a
			// disabled script therefore starts enabled in this stub, while Unity's Instantiate
			// keeps the original's enabled state.
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IEnumerator).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(Coroutine)) continue;
					// Every instance field is copied, including private unserialized ones and
					// dictionaries. Unity's Instantiate copies only serialized fields and leaves
					// the rest as the constructor and field initializers set them.
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Object) return value;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (value is IDictionary dict && value.GetType().IsGenericType)
			{
				var copy = (IDictionary)Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map);
				return copy;
			}
			if ((value.GetType().Attributes & TypeAttributes.Serializable) != 0 && value.GetType().GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(value.GetType());
				map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
