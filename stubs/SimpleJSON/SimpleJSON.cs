// Stand-in for the SimpleJSON library: JSON.Parse, node["key"], string conversion, AsArray and
// enumeration, as a thin layer over System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			using (JsonDocument doc = JsonDocument.Parse(aJSON))
				return JSONNode.Wrap(doc.RootElement.Clone());
		}
	}

	public class JSONNode
	{
		internal JsonElement e;

		internal static JSONNode Wrap(JsonElement e)
		{
			JSONNode n = e.ValueKind == JsonValueKind.Array ? new JSONArray() : new JSONNode();
			n.e = e;
			return n;
		}

		// A missing key gives null.
		public JSONNode this[string aKey]
		{
			get { JsonElement v; return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(aKey, out v) ? Wrap(v) : null; }
		}

		public JSONArray AsArray { get { return this as JSONArray; } }

		// Strings give their text, numbers and the rest their JSON text (120, true, null).
		public static implicit operator string(JSONNode d)
		{
			if ((object)d == null) return null;
			return d.e.ValueKind == JsonValueKind.String ? d.e.GetString() : d.e.GetRawText();
		}
	}

	public class JSONArray : JSONNode
	{
		public IEnumerator<JSONNode> GetEnumerator()
		{
			foreach (JsonElement x in e.EnumerateArray())
				yield return Wrap(x);
		}
	}
}
