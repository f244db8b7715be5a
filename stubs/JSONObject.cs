// Stand-in for the JSONObject class the scripts use to read host commands and write results:
// a small JSON tree with its own recursive-descent parser and a compact writer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    const int MaxDepth = 256;

    public Type type = Type.NULL;

    // Objects keep keys and values side by side, in order; arrays use only the values.
    readonly List<string> keys = new List<string>();
    readonly List<JSONObject> list = new List<JSONObject>();
    string stringValue = string.Empty;
    double numberValue;
    bool boolValue;

    /// <summary>An empty object.</summary>
    public JSONObject()
    {
        type = Type.OBJECT;
    }

    public JSONObject(Type t)
    {
        type = t;
    }

    /// <summary>
    /// Parses the text; text that is not JSON (or null) gives a NULL-type object, never an exception.
    /// </summary>
    public JSONObject(string json)
    {
        if (json == null)
        {
            return;
        }
        Parser parser = new Parser(json);
        JSONObject parsed = parser.ParseDocument();
        if (parsed != null)
        {
            CopyFrom(parsed);
        }
    }

    JSONObject(string s, bool isString)
    {
        type = Type.STRING;
        stringValue = s;
    }

    JSONObject(double d)
    {
        type = Type.NUMBER;
        numberValue = d;
    }

    void CopyFrom(JSONObject other)
    {
        type = other.type;
        keys.AddRange(other.keys);
        list.AddRange(other.list);
        stringValue = other.stringValue;
        numberValue = other.numberValue;
        boolValue = other.boolValue;
    }

    /// <summary>The field with that key, or null when missing or when this is not an object.</summary>
    public JSONObject this[string key]
    {
        get
        {
            if (type != Type.OBJECT)
            {
                return null;
            }
            int i = keys.IndexOf(key);
            return i < 0 ? null : list[i];
        }
    }

    public bool IsNumber
    {
        get { return type == Type.NUMBER; }
    }

    /// <summary>Fields of an object, items of an array, 0 otherwise.</summary>
    public int Count
    {
        get { return type == Type.OBJECT || type == Type.ARRAY ? list.Count : 0; }
    }

    /// <summary>
    /// The number; a string that holds a number gives that number, a bool gives 1 or 0, anything
    /// else 0.
    /// </summary>
    public float n
    {
        get
        {
            switch (type)
            {
                case Type.NUMBER:
                    return (float)numberValue;
                case Type.BOOL:
                    return boolValue ? 1f : 0f;
                case Type.STRING:
                    double d;
                    if (double.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    {
                        return (float)d;
                    }
                    return 0f;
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
            switch (type)
            {
                case Type.STRING:
                    return stringValue;
                case Type.NULL:
                    return string.Empty;
                default:
                    return ToString();
            }
        }
    }

    public void AddField(string name, int value)
    {
        SetField(name, new JSONObject((double)value));
    }

    public void AddField(string name, string value)
    {
        SetField(name, value == null ? new JSONObject(Type.NULL) : new JSONObject(value, true));
    }

    // Adding a key that is already there replaces its value in place; a node that is not an
    // object becomes an empty object first.
    void SetField(string name, JSONObject value)
    {
        if (type != Type.OBJECT)
        {
            keys.Clear();
            list.Clear();
            type = Type.OBJECT;
        }
        int i = keys.IndexOf(name);
        if (i >= 0)
        {
            list[i] = value;
        }
        else
        {
            keys.Add(name);
            list.Add(value);
        }
    }

    /// <summary>Compact JSON.</summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        Write(sb);
        return sb.ToString();
    }

    void Write(StringBuilder sb)
    {
        switch (type)
        {
            case Type.STRING:
                WriteString(sb, stringValue);
                break;
            case Type.NUMBER:
                WriteNumber(sb, numberValue);
                break;
            case Type.BOOL:
                sb.Append(boolValue ? "true" : "false");
                break;
            case Type.OBJECT:
                sb.Append('{');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(',');
                    }
                    WriteString(sb, keys[i]);
                    sb.Append(':');
                    list[i].Write(sb);
                }
                sb.Append('}');
                break;
            case Type.ARRAY:
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(',');
                    }
                    list[i].Write(sb);
                }
                sb.Append(']');
                break;
            default:
                sb.Append("null");
                break;
        }
    }

    static void WriteNumber(StringBuilder sb, double d)
    {
        if (double.IsNaN(d) || double.IsInfinity(d))
        {
            sb.Append("null");
        }
        else if (d == Math.Floor(d) && Math.Abs(d) < 1e15)
        {
            sb.Append(((long)d).ToString(CultureInfo.InvariantCulture));
        }
        else
        {
            sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
        }
    }

    static void WriteString(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < 0x20)
                    {
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        sb.Append(c);
                    }
                    break;
            }
        }
        sb.Append('"');
    }

    // Recursive descent over the text; any error gives null, which the constructor turns into a
    // NULL-type object.
    class Parser
    {
        readonly string text;
        int pos;

        public Parser(string text)
        {
            this.text = text;
        }

        public JSONObject ParseDocument()
        {
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                pos = 1;
            }
            JSONObject value = ParseValue(0);
            SkipWhitespace();
            return value != null && pos == text.Length ? value : null;
        }

        void SkipWhitespace()
        {
            while (pos < text.Length && (text[pos] == ' ' || text[pos] == '\t' || text[pos] == '\n' || text[pos] == '\r'))
            {
                pos++;
            }
        }

        JSONObject ParseValue(int depth)
        {
            if (depth > MaxDepth)
            {
                return null;
            }
            SkipWhitespace();
            if (pos >= text.Length)
            {
                return null;
            }
            char c = text[pos];
            if (c == '{')
            {
                return ParseObject(depth);
            }
            if (c == '[')
            {
                return ParseArray(depth);
            }
            if (c == '"')
            {
                string s = ParseString();
                return s == null ? null : new JSONObject(s, true);
            }
            if (c == '-' || (c >= '0' && c <= '9'))
            {
                return ParseNumber();
            }
            if (Match("true"))
            {
                JSONObject b = new JSONObject(Type.BOOL);
                b.boolValue = true;
                return b;
            }
            if (Match("false"))
            {
                return new JSONObject(Type.BOOL);
            }
            if (Match("null"))
            {
                return new JSONObject(Type.NULL);
            }
            return null;
        }

        bool Match(string word)
        {
            if (string.CompareOrdinal(text, pos, word, 0, word.Length) == 0)
            {
                pos += word.Length;
                return true;
            }
            return false;
        }

        JSONObject ParseObject(int depth)
        {
            JSONObject obj = new JSONObject(Type.OBJECT);
            pos++; // '{'
            SkipWhitespace();
            if (pos < text.Length && text[pos] == '}')
            {
                pos++;
                return obj;
            }
            while (true)
            {
                SkipWhitespace();
                if (pos >= text.Length || text[pos] != '"')
                {
                    return null;
                }
                string key = ParseString();
                if (key == null)
                {
                    return null;
                }
                SkipWhitespace();
                if (pos >= text.Length || text[pos] != ':')
                {
                    return null;
                }
                pos++;
                JSONObject value = ParseValue(depth + 1);
                if (value == null)
                {
                    return null;
                }
                obj.SetField(key, value); // a repeated key keeps the last value
                SkipWhitespace();
                if (pos >= text.Length)
                {
                    return null;
                }
                if (text[pos] == ',')
                {
                    pos++;
                }
                else if (text[pos] == '}')
                {
                    pos++;
                    return obj;
                }
                else
                {
                    return null;
                }
            }
        }

        JSONObject ParseArray(int depth)
        {
            JSONObject arr = new JSONObject(Type.ARRAY);
            pos++; // '['
            SkipWhitespace();
            if (pos < text.Length && text[pos] == ']')
            {
                pos++;
                return arr;
            }
            while (true)
            {
                JSONObject value = ParseValue(depth + 1);
                if (value == null)
                {
                    return null;
                }
                arr.list.Add(value);
                SkipWhitespace();
                if (pos >= text.Length)
                {
                    return null;
                }
                if (text[pos] == ',')
                {
                    pos++;
                }
                else if (text[pos] == ']')
                {
                    pos++;
                    return arr;
                }
                else
                {
                    return null;
                }
            }
        }

        string ParseString()
        {
            StringBuilder sb = new StringBuilder();
            pos++; // opening quote
            while (pos < text.Length)
            {
                char c = text[pos++];
                if (c == '"')
                {
                    return sb.ToString();
                }
                if (c < 0x20)
                {
                    return null;
                }
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (pos >= text.Length)
                {
                    return null;
                }
                char e = text[pos++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        int code;
                        if (pos + 4 > text.Length
                            || !int.TryParse(text.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                        {
                            return null;
                        }
                        sb.Append((char)code);
                        pos += 4;
                        break;
                    default:
                        return null;
                }
            }
            return null; // no closing quote
        }

        JSONObject ParseNumber()
        {
            int start = pos;
            if (text[pos] == '-')
            {
                pos++;
            }
            if (!SkipDigits())
            {
                return null;
            }
            if (pos < text.Length && text[pos] == '.')
            {
                pos++;
                if (!SkipDigits())
                {
                    return null;
                }
            }
            if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
            {
                pos++;
                if (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
                {
                    pos++;
                }
                if (!SkipDigits())
                {
                    return null;
                }
            }
            double d;
            if (!double.TryParse(text.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return null;
            }
            return new JSONObject(d);
        }

        bool SkipDigits()
        {
            int start = pos;
            while (pos < text.Length && text[pos] >= '0' && text[pos] <= '9')
            {
                pos++;
            }
            return pos > start;
        }
    }
}
