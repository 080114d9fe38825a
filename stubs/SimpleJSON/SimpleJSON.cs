// Stand-in for SimpleJSON: the members MenuManager reads, with the parsing handed on to
// System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement element;

		internal JSONNode(JsonElement element)
		{
			this.element = element;
		}

		public JSONNode this[string key]
		{
			get { return new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement value) ? value : default); }
		}

		public int AsInt
		{
			get
			{
				if (element.ValueKind == JsonValueKind.Number)
				{
					return (int)element.GetDouble();
				}
				return element.ValueKind == JsonValueKind.String && int.TryParse(element.GetString(), out int value) ? value : 0;
			}
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return new JSONNode(JsonDocument.Parse(text).RootElement.Clone());
		}
	}
}
