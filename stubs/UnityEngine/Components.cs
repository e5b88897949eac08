// Stand-in for the Unity engine's components and assets: animation, audio, rendering, camera, physics.
// No renderer, physics engine or audio mixer: each keeps the state that the scripts read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// There is no rendering, physics engine or audio output here. Animation and audio only advance
	/// timers each frame, textures hold colour arrays, cameras project through a plain
	/// field-of-view model, and rays are tested against colliders as boxes.
	/// </summary>
	public class AnimationClip : Object { public float length = 1f; }

	public class AnimationState
	{
		public string name;
		public float speed = 1f, time, length = 1f;
		public bool enabled;
	}

	/// Legacy animation: clips by name; a playing state's time advances each frame until its length.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool Play() { return Play(clip != null ? clip.name : states.Keys.FirstOrDefault() ?? "default"); }
		public bool Play(string name)
		{
			foreach (AnimationState s in states.Values) if (s.name != name) s.enabled = false;
			AnimationState st = this[name];
			if (!st.enabled && st.speed >= 0f) st.time = 0f;
			st.enabled = true;
			return true;
		}
		/// <summary>
		/// This switches at once with no blend, unlike Unity's cross-fade over a fade length.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void Stop() { foreach (AnimationState s in states.Values) s.enabled = false; }
		public void Stop(string name) { if (states.TryGetValue(name, out AnimationState s)) s.enabled = false; }
		public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && s.enabled; }
		public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
		void Update()
		{
			foreach (AnimationState s in states.Values.Where(s => s.enabled))
			{
				s.time += Time.deltaTime * s.speed;
				// Each state stops once its time passes its length, whatever the wrap mode; Unity
				// keeps looping states playing. The length stays at its default of 1 unless set.
				if (s.time > s.length || s.time < 0f) s.enabled = false;
			}
		}
	}

	public class Animator : Behaviour
	{
	}

	public class AudioClip : Object { public float length = 1f; }

	/// Keeps what it was told to play; Played lists the clips, the one-shots included, in order.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, time;
		public bool loop, playOnAwake = true;
		public readonly List<string> Played = new List<string>();
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { if (clip == null) return; playing = true; time = 0f; Played.Add(clip.name); }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Played.Add(clip.name); }
		public void Stop() { playing = false; }
		void Update()
		{
			if (!playing || clip == null) return;
			time += Time.deltaTime;
			if (time >= clip.length) { if (loop) time = 0f; else playing = false; }
		}
	}

	public class Texture : Object { public int width, height; }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			pixels = new Color[width * height];
		}
		Texture2D() : this(4, 4) { }
		/// Reads the screen; with no renderer, the screen is blank black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				for (int x = 0; x < (int)source.width && destX + x < width; x++) pixels[(destY + y) * width + destX + x] = Color.black;
		}
		public void Apply() { }

		/// A real PNG of its pixels (8-bit RGBA).
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true)) raw.WriteTo(z);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			BigEndian(header, 0, width); BigEndian(header, 4, height);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[4];
			BigEndian(b, 0, data.Length); s.Write(b);
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(body);
			uint crc = 0xffffffff;
			foreach (byte x in body)
			{
				crc ^= x;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xedb88320 : crc >> 1;
			}
			BigEndian(b, 0, (int)~crc); s.Write(b);
		}
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; floats = new Dictionary<string, float>(source.floats); }
		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0f; }
	}

	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// When a shared mesh exists it is returned itself, unlike Unity, which gives this
		/// component its own copy on first access.
		/// </summary>
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// This returns the shared material itself, so a change reaches every renderer using it,
		/// unlike Unity, which gives the renderer its own copy on first access.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	/// A perspective camera over the screen: points project through its field of view.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}
		float Tan { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float z = Mathf.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
			float nx = p.x / (z * Tan * Aspect), ny = p.y / (z * Tan);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, p.z);
		}
		public Ray ScreenPointToRay(Vector3 screen)
		{
			float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
			Vector3 dir = new Vector3(nx * Tan * Aspect, ny * Tan, 1f);
			return new Ray(transform.position, transform.rotation * dir);
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		Vector3 dir;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.rigidbody : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Size { get { return Vector3.one; } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return size; } }
	}

		public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return new Vector3(radius * 2f, height, radius * 2f); } }
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
	}

	/// Rays against the active colliders as boxes around their objects: the nearest hit within the
	/// distance and the layer mask.
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return Raycast(origin, direction, out _, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
		/// <summary>
		/// Every collider is tested as a box, the character controller included, which Unity treats
		/// as a capsule. The hit normal is the reversed ray direction, not the surface normal Unity
		/// reports.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = distance;
			bool found = false;
			Vector3 dir = direction.normalized;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Transform t = c.transform;
				Quaternion inv = Quaternion.Inverse(t.rotation);
				Vector3 o = inv * (origin - t.position), d = inv * dir;
				Vector3 half = Vector3.Scale(c.Size, t.lossyScale) * 0.5f, center = Vector3.Scale(c.Center, t.lossyScale);
				float near = 0f, far = best;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float lo = center[i] - Mathf.Abs(half[i]), hi = center[i] + Mathf.Abs(half[i]);
					if (Mathf.Abs(d[i]) < 1e-8f) { miss = o[i] < lo || o[i] > hi; continue; }
					float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
					miss = near > far;
				}
				if (miss || near <= 0f || near > best || (found && near == best)) continue;
				best = near; found = true;
				hit = new RaycastHit { collider = c, distance = near, point = origin + dir * near, normal = -dir };
			}
			return found;
		}
	}

	/// Walks its object straight toward the destination each frame until stopped.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 target;
		bool stopped = true;
		public Vector3 destination { get { return target; } set { target = value; stopped = false; } }
		/// <summary>
		/// The argument is ignored, and the agent stops moving either way.
		/// </summary>
		public void Stop(bool stopUpdates) { stopped = true; }
		void Update()
		{
			if (stopped) return;
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}
}
