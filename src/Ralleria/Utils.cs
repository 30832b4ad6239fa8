global using Ralleria;

using System;
using Newtonsoft.Json;

namespace Ralleria
{
    public static class Utils
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            // Whatever is handed in is only logged, so a member that throws is left out.
            Error = (s, e) => e.ErrorContext.Handled = true,
        };

        public static string ToJson(this object obj, bool pretty = false)
        {
            try
            {
                return JsonConvert.SerializeObject(obj, pretty ? Formatting.Indented : Formatting.None, settings);
            }
            catch (Exception e)
            {
                return obj + " " + e.Message;
            }
        }

        public static T FromJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
