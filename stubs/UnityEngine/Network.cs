// Stand-in for the Unity engine's networking, WWW and immediate-mode GUI. One peer, on this machine:
// RPCs to All or Server run here at once (the server's side runs here), those to Others are kept for
// the host side to read as the other peers would receive them; the master server keeps listing the
// hosts registered in this process, so this process can join its own room as a client; WWW makes
// real HTTP requests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }
	public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15, AlreadyConnectedToServer = 16, InvalidPassword = 23 }
	public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

	public struct NetworkPlayer
	{
		internal int index;
		public NetworkPlayer(int index) { this.index = index; }
		public override string ToString() { return index.ToString(); }
		public override bool Equals(object o) { return o is NetworkPlayer p && p.index == index; }
		public override int GetHashCode() { return index; }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
	}

	public class NetworkView : Behaviour
	{
		internal int ownerIndex = Network.player.index;
		public NetworkPlayer owner { get { return new NetworkPlayer(ownerIndex); } }
		public bool isMine { get { return ownerIndex == Network.player.index; } }
		/// Runs the [RPC] method on this object's scripts here for All and Server; what goes to Others is kept.
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode == RPCMode.Others || mode == RPCMode.OthersBuffered) { Network.SentToOthers.Add((this, name, args)); return; }
			foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = null;
				for (Type t = mb.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetCustomAttribute<RPC>() != null);
				if (m == null) continue;
				m.Invoke(mb, args);
			}
		}
		/// Hands the view to another peer, as when that peer instantiated the object.
		public void SetOwner(int player) { ownerIndex = player; }
	}

	public sealed class HostData
	{
		public string gameType, gameName;
		public string[] ip = { "127.0.0.1" };
		public int port;
	}

	public static class Network
	{
		public static NetworkPlayer player { get; private set; }
		public static NetworkPeerType peerType { get; private set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
		internal static int port;
		static readonly List<string> pending = new List<string>();
		/// The RPCs that views sent to Others or OthersBuffered: the view, the method, the arguments.
		public static readonly List<(NetworkView view, string method, object[] args)> SentToOthers = new List<(NetworkView, string, object[])>();

		internal static void Reset() { peerType = NetworkPeerType.Disconnected; player = new NetworkPlayer(0); MasterServer.hosts.Clear(); MasterServer.ClearHostList(); pending.Clear(); SentToOthers.Clear(); }
		internal static void Frame() { while (pending.Count > 0) { string m = pending[0]; pending.RemoveAt(0); Host.Broadcast(m); } }

		public static bool HavePublicAddress() { return false; }
		/// Starts the server here; the engine then sends OnServerInitialized.
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToServer;
			peerType = NetworkPeerType.Server; player = new NetworkPlayer(0); port = listenPort;
			pending.Add("OnServerInitialized");
			return NetworkConnectionError.NoError;
		}
		/// Connects to a host that this process registered; the engine then sends OnConnectedToServer.
		public static NetworkConnectionError Connect(HostData host)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToServer;
			if (!MasterServer.hosts.Contains(host)) { Host.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed); return NetworkConnectionError.ConnectionFailed; }
			peerType = NetworkPeerType.Client; player = new NetworkPlayer(1);
			pending.Add("OnConnectedToServer");
			return NetworkConnectionError.NoError;
		}
		public static void Disconnect() { Disconnect(200); }
		public static void Disconnect(int timeout)
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			peerType = NetworkPeerType.Disconnected; player = new NetworkPlayer(0);
			Host.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			Object o = Object.Instantiate(prefab, position, rotation);
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			foreach (NetworkView v in go.GetComponentsInChildren<NetworkView>(true)) v.ownerIndex = player.index;
			return o;
		}
		public static void RemoveRPCs(NetworkPlayer p) { }
		public static void DestroyPlayerObjects(NetworkPlayer p)
		{
			foreach (NetworkView v in Object.FindObjectsOfType<NetworkView>()) if (v.ownerIndex == p.index) Object.Destroy(v.gameObject);
		}
	}

	public static class MasterServer
	{
		internal static readonly List<HostData> hosts = new List<HostData>();
		static HostData[] polled = new HostData[0];
		public static void RegisterHost(string gameType, string gameName, string comment = "")
		{
			if (!Network.isServer) return;
			hosts.RemoveAll(h => h.port == Network.port);
			hosts.Add(new HostData { gameType = gameType, gameName = gameName, port = Network.port });
		}
		public static void RequestHostList(string gameType) { polled = hosts.Where(h => h.gameType == gameType).ToArray(); }
		public static HostData[] PollHostList() { return polled; }
		public static void ClearHostList() { polled = new HostData[0]; }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal readonly List<(string field, byte[] data, string file, string mime)> files = new List<(string, byte[], string, string)>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public void AddBinaryData(string name, byte[] contents, string fileName = "", string mimeType = "") { files.Add((name, contents, fileName, mimeType)); }
	}

	/// A real HTTP request: GET, or POST with a form. Routes map a host named in a URL to another one
	/// (a setting that points a service at this machine).
	public sealed class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		public static readonly Dictionary<string, string> routes = new Dictionary<string, string>();
		readonly Task<(string text, string error)> request;
		public string url { get; private set; }

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			var uri = new UriBuilder(url);
			if (routes.TryGetValue(uri.Host, out string to)) { string[] hp = to.Split(':'); uri.Host = hp[0]; uri.Port = hp.Length > 1 ? int.Parse(hp[1]) : 80; }
			HttpContent content = null;
			if (form != null)
			{
				var multi = new MultipartFormDataContent();
				foreach (var f in form.fields) multi.Add(new StringContent(f.Value), f.Key);
				foreach (var f in form.files) multi.Add(new ByteArrayContent(f.data), f.field, string.IsNullOrEmpty(f.file) ? "file.dat" : f.file);
				content = multi;
			}
			request = Send(uri.Uri, content);
		}
		static async Task<(string, string)> Send(Uri uri, HttpContent content)
		{
			try
			{
				HttpResponseMessage r = content == null ? await client.GetAsync(uri) : await client.PostAsync(uri, content);
				return (await r.Content.ReadAsStringAsync(), r.IsSuccessStatusCode ? null : ((int)r.StatusCode) + " " + r.ReasonPhrase);
			}
			catch (Exception e) { return ("", e.Message); }
		}
		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.Result.text; } }
		public string error { get { return request.Result.error; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
	}

	public class GUIStyle { public TextAnchor alignment; public string name = ""; }
	public class GUISkin { public GUIStyle textField = new GUIStyle(); }

	/// Immediate-mode GUI: what a pass draws is kept for the host; a button the host clicked returns true,
	/// a text field returns what the host typed into it.
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static void Label(Rect position, string text) { Host.GuiLabels.Add(text); }
		public static bool Button(Rect position, string text)
		{
			Host.GuiButtons.Add(text);
			int i = Host.clicks.IndexOf(text);
			if (i < 0) return false;
			Host.clicks.RemoveAt(i);
			return true;
		}
		public static string TextField(Rect position, string text) { return TextField(position, text, int.MaxValue); }
		public static string TextField(Rect position, string text, int maxLength)
		{
			if (Host.typed.Count == 0) return text;
			string t = Host.typed.Dequeue();
			return t.Length > maxLength ? t.Substring(0, maxLength) : t;
		}
	}
}

namespace UnityEngine.UI
{
	public class RawImage : Behaviour { public Texture texture; }
	public class InputField : Behaviour { public string text = ""; }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }
}
