// Stand-in of JsonFx 1.x (JsonFx.Json): JsonReader.Deserialize reads JSON (parsed by System.Text.Json) into
// Dictionary<string, object> objects, object[] arrays, int numbers when whole (long when larger, else double),
// strings, bools and nulls.
using System.Collections.Generic;
using System.Text.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            using (JsonDocument document = JsonDocument.Parse(value))
            {
                // The parsed value is only cast to T, so asking for a class type throws
                // InvalidCastException here, whereas JsonFx maps the JSON onto that type's fields
                // and properties.
                return (T)Read(document.RootElement);
            }
        }

        private static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var members = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        members[property.Name] = Read(property.Value);
                    }
                    return members;
                case JsonValueKind.Array:
                    var items = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        items.Add(Read(item));
                    }
                    return items.ToArray();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    if (element.TryGetInt32(out int whole))
                    {
                        return whole;
                    }
                    if (element.TryGetInt64(out long large))
                    {
                        return large;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
