//---Stand-in for MiniJSON: the parsing is System.Text.Json's, the values are MiniJSON's
//---(Dictionary<string,object>, List<object>, string, long or double, bool, null).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// A null string throws here, as JsonDocument.Parse rejects it, where MiniJSON returns
		/// null.
		/// </summary>
		public static object Deserialize(string json)
		{
			try
			{
				using JsonDocument document = JsonDocument.Parse(json);
				return Value(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object Value(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object: return element.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
				case JsonValueKind.Array: return element.EnumerateArray().Select(Value).ToList();
				case JsonValueKind.String: return element.GetString();
				case JsonValueKind.Number: return element.TryGetInt64(out long l) ? l : (object)element.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
