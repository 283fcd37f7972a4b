// Stand-in for the SimpleJSON library: JSON.Parse and the node reads the hall list needs, over
// System.Text.Json. A missing key or index gives an empty node that reads as null, 0 and no array.
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text))
            {
                return JSONNode.Wrap(doc.RootElement.Clone());
            }
        }
    }

    public class JSONNode
    {
        // default(JsonElement) (kind Undefined) stands for a missing node.
        protected readonly JsonElement mElement;

        internal JSONNode(JsonElement element)
        {
            mElement = element;
        }

        internal static JSONNode Wrap(JsonElement element)
        {
            return element.ValueKind == JsonValueKind.Array ? new JSONArray(element) : new JSONNode(element);
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement value;
                if (mElement.ValueKind == JsonValueKind.Object && mElement.TryGetProperty(key, out value))
                {
                    return Wrap(value);
                }
                return new JSONNode(default(JsonElement));
            }
        }

        public JSONNode this[int index]
        {
            get
            {
                // An index on a JSON object gives a missing node here, where SimpleJSON returns
                // the object's value at that position.
                if (mElement.ValueKind == JsonValueKind.Array && index >= 0 && index < mElement.GetArrayLength())
                {
                    return Wrap(mElement[index]);
                }
                return new JSONNode(default(JsonElement));
            }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public int Count
        {
            get
            {
                switch (mElement.ValueKind)
                {
                    case JsonValueKind.Array:
                        return mElement.GetArrayLength();
                    case JsonValueKind.Object:
                        return mElement.EnumerateObject().Count();
                    default:
                        return 0;
                }
            }
        }

        public int AsInt
        {
            get
            {
                double d;
                if (mElement.ValueKind == JsonValueKind.Number)
                {
                    return (int)mElement.GetDouble();
                }
                if (mElement.ValueKind == JsonValueKind.String
                    && double.TryParse(mElement.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return (int)d;
                }
                return 0;
            }
        }

        /// <summary>
        /// A string's value, other values as their JSON text, null for a missing node or JSON null.
        /// </summary>
        public static implicit operator string(JSONNode node)
        {
            if ((object)node == null || node.mElement.ValueKind == JsonValueKind.Undefined || node.mElement.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            return node.mElement.ValueKind == JsonValueKind.String ? node.mElement.GetString() : node.mElement.GetRawText();
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element)
        {
        }
    }
}
