// Stand-in of Unity IAP's MiniJson (UnityEngine.Purchasing): JsonDecode reads JSON (parsed by System.Text.Json) into
// Dictionary<string, object>, List<object>, string, long (whole numbers), double, bool and null; bad JSON gives null.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public static class MiniJson
    {
        public static object JsonDecode(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return Read(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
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
                    return items;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    // A whole number written with an exponent, such as 1e3, fails TryGetInt64 here
                    // and comes back as the double 1000, whereas MiniJson reads any number without
                    // a decimal point as a long.
                    if (element.TryGetInt64(out long whole))
                    {
                        return whole;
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
