// Stand-in for the outside JSONObject script (not this project's code), on System.Text.Json.
using System.Text.Json;

public class JSONObject {
	JsonElement element;

	JSONObject(JsonElement element){ this.element = element; }

	public JSONObject(string text, bool strict){
		element = JsonDocument.Parse(text).RootElement.Clone();
	}

	/// <summary>The member of that name, or null when there is none.</summary>
	public JSONObject this[string name] {
		get {
			JsonElement value;
			return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out value) ? new JSONObject(value) : null;
		}
	}

	/// <summary>The node's text; empty for a missing node.</summary>
	public string GetString(JSONObject node){
		if(node == null) return "";
		return node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
	}
}
