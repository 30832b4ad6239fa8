/*
 * Describes the JSON body for a data fetch. Each property is computed on read from
 * Database.Instance, SystemInfo or Application, so serialization captures the current identifiers,
 * save number and app version under fixed JsonProperty keys.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace API
{
    [Serializable]
    public class GetDataRequest
    {
        [JsonProperty("user_id")]
        public string UserId => Database.Instance.UserId;

        [JsonProperty("cihaz_id")]
        public string DeviceId => SystemInfo.deviceUniqueIdentifier;

        [JsonProperty("google_play_id")]
        public string GooglePlayId => Database.Instance.GooglePlayId;

        [JsonProperty("apple_game_center_id")]
        public string GameCenterId => Database.Instance.GameCenterId;


        /// <summary>
        /// ToString turns the numeric save counter into text, so it is sent as a string.
        /// </summary>
        [JsonProperty("kayit_no")]
        public string LocalKayitVersiyon => Database.Instance.LocalKayitVersiyon.ToString();

        [JsonProperty("version")]
        public string Version => Application.version;
    }
}
