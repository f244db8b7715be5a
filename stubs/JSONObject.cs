// Stand-in for the JSONObject class the scripts use to read host commands and write results:
// a JSON tree held in System.Text.Json's JsonNode, written compactly.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
    public enum Type { OBJECT }

    static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    // A null node is JSON null, or text that was not JSON.
    JsonNode node;

    /// <summary>An empty object.</summary>
    public JSONObject()
    {
        node = new JsonObject();
    }

    public JSONObject(Type t) : this()
    {
    }

    /// <summary>
    /// Parses the text; text that is not JSON (or null, or an object with a repeated key) gives a
    /// null node, never an exception.
    /// </summary>
    public JSONObject(string json)
    {
        try
        {
            node = JsonNode.Parse((json ?? string.Empty).TrimStart('\uFEFF'), null,
                new JsonDocumentOptions { AllowDuplicateProperties = false });
        }
        catch (System.Text.Json.JsonException)
        {
        }
    }

    JSONObject(JsonNode value)
    {
        node = value;
    }

    JsonValueKind Kind
    {
        get { return node == null ? JsonValueKind.Null : node.GetValueKind(); }
    }

    /// <summary>The field with that key, or null when missing or when this is not an object.</summary>
    public JSONObject this[string key]
    {
        get
        {
            JsonNode value;
            return node is JsonObject obj && obj.TryGetPropertyValue(key, out value) ? new JSONObject(value) : null;
        }
    }

    public bool IsNumber
    {
        get { return Kind == JsonValueKind.Number; }
    }

    /// <summary>Fields of an object, items of an array, 0 otherwise.</summary>
    public int Count
    {
        get { return node is JsonObject obj ? obj.Count : node is JsonArray arr ? arr.Count : 0; }
    }

    /// <summary>
    /// The number; a string that holds a number gives that number, a bool gives 1 or 0, anything
    /// else 0.
    /// </summary>
    public float n
    {
        get
        {
            double d;
            switch (Kind)
            {
                case JsonValueKind.Number:
                    return (float)double.Parse(node.ToJsonString(), NumberStyles.Float, CultureInfo.InvariantCulture);
                case JsonValueKind.True:
                    return 1f;
                case JsonValueKind.String:
                    return double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (float)d : 0f;
                default:
                    return 0f;
            }
        }
    }

    /// <summary>
    /// The unescaped string. Other nodes give their text, so callers that parse .str still work:
    /// a number its digits, a bool "true"/"false", an object or array its JSON, null the empty
    /// string.
    /// </summary>
    public string str
    {
        get
        {
            switch (Kind)
            {
                case JsonValueKind.String:
                    return node.GetValue<string>();
                case JsonValueKind.Null:
                    return string.Empty;
                default:
                    return ToString();
            }
        }
    }

    public void AddField(string name, int value)
    {
        Fields()[name] = value;
    }

    public void AddField(string name, string value)
    {
        Fields()[name] = value;
    }

    // Adding a key that is already there replaces its value in place; a node that is not an
    // object becomes an empty object first.
    JsonObject Fields()
    {
        if (!(node is JsonObject))
        {
            node = new JsonObject();
        }
        return (JsonObject)node;
    }

    /// <summary>Compact JSON.</summary>
    public override string ToString()
    {
        return node == null ? "null" : node.ToJsonString(WriteOptions);
    }
}
