// Stand-in for SimpleJSON (JSONNode, JSONClass, JSONData): builds objects of string values and writes them with System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        internal abstract void Write(Utf8JsonWriter writer);

        public override string ToString()
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    Write(writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }

    public class JSONClass : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        public override void Add(string aKey, JSONNode aItem)
        {
            // A null or empty key is stored as given here, while SimpleJSON adds such an item
            // under a newly generated Guid key.
            int i = items.FindIndex(p => p.Key == aKey);
            if (i >= 0) items[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
            else items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (var p in items)
            {
                writer.WritePropertyName(p.Key);
                if (p.Value == null) writer.WriteNullValue();
                else p.Value.Write(writer);
            }
            writer.WriteEndObject();
        }
    }

    public class JSONData : JSONNode
    {
        private readonly string value;

        public JSONData(string aData) { value = aData; }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStringValue(value);
        }
    }
}
