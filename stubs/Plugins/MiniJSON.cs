// Stand-in for the MiniJSON helper: writes a dictionary as JSON text.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class MiniJsonExtensions
	{
		public static string dictionaryToJsonMiniJSON(this Dictionary<string, object> obj)
		{
			return JsonSerializer.Serialize(obj);
		}
	}
}
