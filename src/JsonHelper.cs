/*
 * Turns a value holding a JsonElement, such as an untyped response Data field, into a dictionary
 * of its top-level properties.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace ParkConfig
{
    public class JsonHelper
    {
        public static Dictionary<string, JsonElement> DeserializeObject(object obj)
        {
            // Unboxing throws if obj is null or is not a JsonElement.
            JsonElement root = (JsonElement)obj;

            var options = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true
            };

            return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(root, options);
        }
    }
}
