/*
 * Extension methods that turn any object into JSON text and back with Newtonsoft.Json, compact
 * unless pretty is set.
 */
using Newtonsoft.Json;

namespace Ralleria
{
    public static class Utils
    {
        public static string ToJson(this object obj, bool pretty = false)
        {
            return JsonConvert.SerializeObject(obj, pretty ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
