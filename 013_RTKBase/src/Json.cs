using Newtonsoft.Json;

namespace RTKBase
{
    public static class Json
    {
        /// <summary>The object the JSON text holds, or default(T) when the text is no such JSON.</summary>
        public static T ToObject<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default;
            }
        }

        public static string ToJsonIndented(object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.Indented);
        }
    }
}
