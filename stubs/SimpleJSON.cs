// A small working replacement of outside code that no registry serves (SimpleJSON), written from its
// callers: JSON.Parse hands the parsing on to System.Text.Json. A key that is absent gives a node that
// compares equal to null, so it can still be read (as "", 0 or false) without a null check.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        // Text that is not JSON gives an absent node, as if nothing had been received.
        public static JSONNode Parse(string text)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(text ?? string.Empty))
                {
                    return new JSONNode(document.RootElement.Clone(), true);
                }
            }
            catch (JsonException)
            {
                return new JSONNode(default, false);
            }
        }
    }

    public class JSONNode
    {
        private readonly JsonElement element;
        private readonly bool present;

        internal JSONNode(JsonElement element, bool present)
        {
            this.element = element;
            this.present = present;
        }

        // Absent, or a JSON null: such a node compares equal to null.
        private bool IsNull => !present || element.ValueKind == JsonValueKind.Null;

        public JSONNode this[string key]
        {
            get
            {
                if (present && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement value))
                {
                    return new JSONNode(value, true);
                }
                return new JSONNode(default, false);
            }
        }

        public string Value
        {
            get
            {
                if (IsNull)
                {
                    return null;
                }
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.True: return "true";
                    case JsonValueKind.False: return "false";
                    default: return element.GetRawText();
                }
            }
        }

        // Numbers may arrive as JSON numbers or as strings.
        public float AsFloat
        {
            get
            {
                float result;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0f;
            }
        }

        public bool AsBool
        {
            get
            {
                bool result;
                return bool.TryParse(Value, out result) ? result : AsFloat != 0f;
            }
        }

        public override string ToString()
        {
            return Value ?? string.Empty;
        }

        public static implicit operator string(JSONNode node)
        {
            return node is null ? null : node.Value;
        }

        public static implicit operator float(JSONNode node)
        {
            return node is null ? 0f : node.AsFloat;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = a is null || a.IsNull;
            JSONNode other = b as JSONNode;
            bool bNull = b is null || (other is not null && other.IsNull);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return a.Value == (other is not null ? other.Value : System.Convert.ToString(b, CultureInfo.InvariantCulture));
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }
    }
}
