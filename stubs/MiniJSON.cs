// Stand-in for MiniJSON, which no registry serves. Json.Deserialize hands the parsing on to
// System.Text.Json and gives MiniJSON's shapes: List<object>, Dictionary<string, object>, long, double,
// string, bool, or null for null and for text that is not JSON.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return ToObject(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToObject(JsonElement element)
        {
            long integer;
            switch (element.ValueKind)
            {
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.TryGetInt64(out integer) ? integer : (object)element.GetDouble();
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
