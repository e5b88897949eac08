// Stand-in for the Facebook SDK (a sign-in service): a local stand-in user signs in, and requests are answered at once from that user's state; nothing leaves the machine.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		GET,
		POST
	}

	public class FBResult
	{
		public string Text { get; private set; }
		public string Error { get; private set; }
		public Texture2D Texture { get; private set; }

		public FBResult(string text, string error = null, Texture2D texture = null)
		{
			Text = text;
			Error = error;
			Texture = texture;
		}
	}

	public static class FB
	{
		const string StandInUserId = "100000000000001";
		const string StandInFirstName = "Tester";

		static int lastObjectId;

		public static string AppId
		{
			get { return "100000000000000"; }
		}

		public static bool IsLoggedIn { get; private set; }

		public static string UserId { get; private set; } = "";

		/// <summary>
		/// The hide-Unity callback is ignored here, unlike the SDK, which calls it when its
		/// overlays show or hide.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			if (onInitComplete != null)
				onInitComplete();
		}

		/// <summary>
		/// The scope is ignored: sign-in always succeeds with no permission dialog, unlike the SDK.
		/// </summary>
		public static void Login(string scope = "", FacebookDelegate callback = null)
		{
			IsLoggedIn = true;
			UserId = StandInUserId;
			Answer(callback, Json(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", UserId } }));
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback = null, WWWForm formData = null)
		{
			if (callback != null)
				callback(Query(query ?? "", method));
		}

		public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
		{
			Answer(callback, Json(new Dictionary<string, object> { { "post_id", PosterId() + "_" + NextObjectId() } }));
		}

		public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
		{
			Answer(callback, Json(new Dictionary<string, object> { { "request", NextObjectId() }, { "to", to ?? new string[0] } }));
		}

		static FBResult Query(string query, HttpMethod method)
		{
			if (!IsLoggedIn)
				return new FBResult(null, "Not logged in");
			int mark = query.IndexOf('?');
			string[] path = (mark < 0 ? query : query.Substring(0, mark)).Trim('/').Split('/');
			Dictionary<string, string> args = Util.ParseQuery(mark < 0 ? "" : query.Substring(mark + 1));
			if (path[0] != "me" && path[0] != UserId)
				return new FBResult(null, "Unknown object: " + path[0]);
			if (path.Length == 1 && method == HttpMethod.GET)
				return new FBResult(Profile(args));
			if (path.Length == 2 && path[1] == "picture" && method == HttpMethod.GET)
				return new FBResult("", null, new Texture2D(Size(args, "width"), Size(args, "height")));
			if (path.Length == 2 && path[1] == "photos" && method == HttpMethod.POST)
			{
				string id = NextObjectId();
				return new FBResult(Json(new Dictionary<string, object> { { "id", id }, { "post_id", UserId + "_" + id } }));
			}
			return new FBResult(null, "Unsupported request: " + method + " " + query);
		}

		static string Profile(Dictionary<string, string> args)
		{
			Dictionary<string, object> known = new Dictionary<string, object> { { "id", UserId }, { "first_name", StandInFirstName }, { "name", StandInFirstName } };
			string fields;
			if (!args.TryGetValue("fields", out fields))
				fields = "id,name";
			Dictionary<string, object> answer = new Dictionary<string, object>();
			foreach (string field in fields.Split(','))
			{
				object value;
				if (known.TryGetValue(field.Trim(), out value))
					answer[field.Trim()] = value;
			}
			return Json(answer);
		}

		static int Size(Dictionary<string, string> args, string key)
		{
			string text;
			int size;
			return args.TryGetValue(key, out text) && int.TryParse(text, out size) && size > 0 ? size : 50;
		}

		static string PosterId()
		{
			return IsLoggedIn ? UserId : "0";
		}

		static string NextObjectId()
		{
			return (++lastObjectId).ToString();
		}

		static void Answer(FacebookDelegate callback, string text)
		{
			if (callback != null)
				callback(new FBResult(text));
		}

		static string Json(Dictionary<string, object> values)
		{
			return JsonSerializer.Serialize(values);
		}
	}

	public static class Util
	{
		public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
		{
			List<string> args = new List<string>();
			if (type != null)
				args.Add("type=" + Uri.EscapeDataString(type));
			if (width != null)
				args.Add("width=" + width.Value);
			if (height != null)
				args.Add("height=" + height.Value);
			string url = "/" + facebookID + "/picture";
			return args.Count == 0 ? url : url + "?" + string.Join("&", args);
		}

		// The top-level text, number and true/false values of a JSON object, as strings.
		public static Dictionary<string, string> DeserializeJSONProfile(string response)
		{
			Dictionary<string, string> profile = new Dictionary<string, string>();
			using (JsonDocument doc = JsonDocument.Parse(response))
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object)
					return profile;
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					switch (p.Value.ValueKind)
					{
						case JsonValueKind.String:
							profile[p.Name] = p.Value.GetString();
							break;
						case JsonValueKind.Number:
						case JsonValueKind.True:
						case JsonValueKind.False:
							profile[p.Name] = p.Value.GetRawText();
							break;
					}
				}
			}
			return profile;
		}

		internal static Dictionary<string, string> ParseQuery(string query)
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			foreach (string pair in query.Split('&'))
			{
				if (pair.Length == 0)
					continue;
				int eq = pair.IndexOf('=');
				string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
				args[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
			}
			return args;
		}
	}
}
