/*
 * Builds the JSON body for uploading a save. It carries the same identity fields, save number and
 * version as GetDataRequest, plus the whole Database.Instance serialized into a nested string.
 * Every value is read at serialization time, not at construction.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace API
{
    [Serializable]
    public class SetDataRequest
    {
        [JsonProperty("user_id")]
        public string UserId => Database.Instance.UserId;

        [JsonProperty("cihaz_id")]
        public string DeviceId => SystemInfo.deviceUniqueIdentifier;

        [JsonProperty("google_play_id")]
        public string GooglePlayId => Database.Instance.GooglePlayId;

        [JsonProperty("apple_game_center_id")]
        public string GameCenterId => Database.Instance.GameCenterId;


        [JsonProperty("kayit_no")]
        public string LocalKayitVersiyon => Database.Instance.LocalKayitVersiyon.ToString();


        /// <summary>
        /// Each read re-serializes the entire database, and the result is embedded as a JSON string
        /// rather than as a nested object.
        /// </summary>
        [JsonProperty("data_oyun")]
        public string GameData => Ralleria.Utils.ToJson(Database.Instance, false);

        [JsonProperty("version")]
        public string Version => Application.version;
    }
}
