using LitJson;
using Server;

namespace myJson
{
    /// <summary>
    /// Thin wrapper over LitJson's JsonMapper for the server's requests and answers.
    /// </summary>
    static class Json
    {
        public static string SerializeObject(object value)
        {
            return JsonMapper.ToJson(value);
        }

        /// <summary>
        /// Reads an answer's six wire fields; the Values fields are kept as the text they hold.
        /// </summary>
        public static JsonResponse DeserializeObject(string json)
        {
            JsonData data = JsonMapper.ToObject(json);
            return new JsonResponse
            {
                Status = (int)data["Status"],
                Error = field(data, "Error"),
                VType = field(data, "VType"),
                Values = field(data, "Values"),
                Values2 = field(data, "Values2"),
                Values3 = field(data, "Values3")
            };
        }

        private static string field(JsonData data, string key)
        {
            return data.ContainsKey(key) && data[key] != null ? data[key].ToString() : null;
        }
    }
}
