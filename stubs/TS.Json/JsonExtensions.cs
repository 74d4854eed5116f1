// Stand-in for the maker's TS JSON extension methods (PLAN §3): serialise with the current JsConfig through Newtonsoft.Json.
using Newtonsoft.Json;
using TS.Json;

namespace TS
{
    public static class JsonExtensions
    {
        public static string ToJson<T>(this T obj)
        {
            return JsonConvert.SerializeObject(obj, JsConfig.CreateSettings());
        }

        public static T FromJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json, JsConfig.CreateSettings());
        }
    }
}
