/*
 * Maps the server's survey JSON onto surveys and their choices. The JsonProperty attributes bind
 * the server's key names to these fields, and each choice carries the id of its survey and a
 * percent.
 */
using Newtonsoft.Json;
using System;

namespace Objects
{
    [Serializable]
    public class Survey 
    {
        [JsonProperty("id")]
        public int Id;
        [JsonProperty("adi")]
        public string Name;
        [JsonProperty("secenekler")]
        public SurveyChoice[] Choices;
    }

    [Serializable]
    public class SurveyChoice
    {
        [JsonProperty("id")]
        public int Id;
        [JsonProperty("anket_id")]
        public int SurveyId;
        [JsonProperty("adi")]
        public string Name;
        [JsonProperty("yuzde")]
        public float Percent;
    }
}
