/*
 * Holds a server reply: Parse maps the JSON fields status, code, description and data onto
 * properties, and Fail builds a failed reply with the error in Desc.
 */
using Proyecto26;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Diagnostics.CodeAnalysis;
using Ralleria;

namespace API {
    public class Response {
        /// <summary>
        /// True only for status 1; a missing status field deserializes to 0, as does every Fail
        /// result.
        /// </summary>
        public bool Success => Status == 1;
        
        [JsonProperty("status")]
        public int Status { get; private set; }

        [JsonProperty("code")]
        public int Code { get; private set; }

        [JsonProperty("description")]
        public string Desc { get; private set; }

        public string Raw {get; private set;}
        public string Text {get; private set;}

        [JsonProperty("data")]
        public JToken Json { get; private set; }

        public static TResponse Parse<TResponse>(ResponseHelper helper) where TResponse : Response {
            var jsonTemp = JToken.Parse(helper.Text);

            var result = (helper.Text ?? "{}").FromJson<TResponse>();
            result.Raw = helper.Text;
            result.Text = helper.Text;

            return result;
        }
 
        public static TResponse Fail<TResponse>(string error) where TResponse : Response {
            var result = "{}".FromJson<TResponse>();
            result.Raw = string.Empty;
            result.Status = 0;
            result.Code = 0;
            result.Desc = error;
            result.Text = null;
            // An empty object rather than null, so callers can read Json without a null check.
            result.Json = JToken.Parse("{}");

            return result;
       }
    }
}
