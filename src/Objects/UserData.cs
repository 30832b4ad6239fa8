/*
 * Holds the player's linked platform ids and survey votes and reconciles them with the server.
 * Each of the two platform constructors takes one id from its platform and writes the name and
 * email into Database.Instance. IdDict packs the ids into a request. Parse applies the server's
 * JSON to this object. It loads the server's game save through GameDataJson only when the server's
 * save version is higher than the local one.
 */
using Facebook.Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using API;
using Ralleria;
using Ralleria.Managers;
using GooglePlayGames;

namespace Objects
{
    [Serializable]
    public class UserData
    {
        /// <summary>
        /// Empty defaults, together with the ?? fallbacks below, keep the ids non-null for IdDict.
        /// </summary>
        public string UserId = string.Empty;
        public string GooglePlayId = string.Empty;
        public string FacebookId = string.Empty;
        public string GameCenterId = string.Empty;

        /// <summary>
        /// Kept parallel: Parse adds to both lists in pairs, so VotedSurveyChoices[i] is the choice
        /// picked in survey VotedSurveys[i].
        /// </summary>
        public List<int> VotedSurveys = new List<int>();
        public List<int> VotedSurveyChoices = new List<int>();

        /// <summary>
        /// Ticks of the server's last-login time as parsed by Parse.
        /// </summary>
        public long ServerLastSaveTime;
        /// <summary>
        /// Compared with Database.Instance.LocalKayitVersiyon to decide whether the server save
        /// replaces the local one.
        /// </summary>
        public int ServerSaveVersiyon;

        public UserData()
        {
             // Json deserialized icin
        }

        /// <summary>
        /// Takes the Facebook user id from the current access token and the name and email from
        /// result's "name" and "email" entries.
        /// </summary>
        public UserData(IDictionary<string, object> result)
        {
            Debug.Log(Utils.ToJson(result));

            if(!string.IsNullOrEmpty(FacebookId) && GooglePlayId != AccessToken.CurrentAccessToken.UserId)
            {
                PlayerManager.Instance.UserChanged.Invoke();
                Debug.Log("User Changed (Facebook)");
            }

            FacebookId = AccessToken.CurrentAccessToken.UserId ?? string.Empty;

            Database.Instance.Username = (string)result.GetValueOrDefault("name", string.Empty);
            Database.Instance.Email = (string)result.GetValueOrDefault("email", string.Empty);

            Debug.Log("User Init From Facebook ");
        }

        public UserData(PlayGamesPlatform platform)
        {
            Debug.Log(Utils.ToJson(platform));

            if (!string.IsNullOrEmpty(GooglePlayId) && GooglePlayId != platform.GetUserId())
            {
                PlayerManager.Instance.UserChanged.Invoke();
                Debug.Log("User Changed (GooglePlay)");
            }

            GooglePlayId = platform.GetUserId() ?? string.Empty;

            // A null display name falls back to "Driver"; the email is copied as returned.
            Database.Instance.Username = platform.GetUserDisplayName() ?? "Driver";
            Database.Instance.Email = platform.GetUserEmail();

            Debug.Log($"User Init From GooglePlay \n{Utils.ToJson(this, false)}");
        }

        public string DeviceId
        {
            get
            {
                return SystemInfo.deviceUniqueIdentifier ?? string.Empty;
            }
        }

        /// <summary>
        /// JsonIgnore keeps this computed request out of serialized UserData; every read builds a
        /// new Request with the four ids under the server's key names.
        /// </summary>
        [JsonIgnore]
        public Request IdDict
        {
            get
            {
                return new Request()
                {
                     { "facebook_id" , FacebookId },
                     { "apple_game_center_id" , GameCenterId },
                     { "google_play_id" , GooglePlayId },
                     { "cihaz_id" , DeviceId },
                };
            }
        }

        public string GameDataJson
        {
            get
            {
                // Serializes the whole Database singleton, not just this object.
                return Utils.ToJson(Database.Instance);
            }
            set
            {
                // Each Database property writes its own PlayerPrefs key, so deserializing applies
                // the state the JSON carries.
                Database newdata = Utils.FromJson<Database>(value);
            }
        }

        /// <summary>
        /// The whole body shares one try, so an exception such as a bad date is only logged. Fields
        /// assigned before the failure stay changed, which can leave the object partly updated.
        /// </summary>
        public void Parse(JToken json)
        {
            try
            {
                // Compares the ids held before they are overwritten below, so this must run first.
                bool sameUser = IsSameUser(FacebookId, GameCenterId, GooglePlayId, json.Value<string>("facebook_id"), json.Value<string>("apple_game_center_id"), json.Value<string>("google_play_id"));


                UserId = json.Value<string>("id");

                // A null server value keeps the current id.
                FacebookId = json.Value<string>("facebook_id") ?? FacebookId;
                GameCenterId = json.Value<string>("apple_game_center_id") ?? GameCenterId;
                GooglePlayId = json.Value<string>("google_play_id") ?? GooglePlayId;

                // Unlike the ids, name and email are written without a fallback.
                Database.Instance.Username = json.Value<string>("adi");
                Database.Instance.Email = json.Value<string>("mail");

                // The server's votes replace the listed ones; a missing "anketler" key throws and
                // aborts the rest.
                VotedSurveys.Clear();
                VotedSurveyChoices.Clear();
                foreach (var item in json["anketler"])
                {
                    VotedSurveys.Add(item.Value<int>("id"));
                    VotedSurveyChoices.Add(item.Value<int>("secenek_id"));
                }

                // Needs exactly "yyyy-MM-dd HH:mm:ss"; any other text throws to the outer catch
                // and skips the version check and the save load.
                ServerLastSaveTime = DateTime.ParseExact(json.Value<string>("tarih_son_giris"), "yyyy-MM-dd HH:mm:ss", null).Ticks;

                // If reading the version throws, it counts as 0, so the local save wins unless the
                // local version is negative.
                try
                {
                    ServerSaveVersiyon = json.Value<int>("versiyon");
                }
                catch (Exception)
                {
                    ServerSaveVersiyon = 0;
                }

                // A different user only triggers a warning; ids, name and votes are already
                // replaced, and the save load below still runs.
                if(!sameUser)
                {
                    Debug.LogWarning("[USERDATA] Farklı Kullanıcının bilgileri Sunucudan alındı");
                }

                // Server save version 5 against local 3 loads the server save; 3 against 3 keeps
                // the local save.
                if (ServerSaveVersiyon > Database.Instance.LocalKayitVersiyon)
                {
                    GameDataJson = json.Value<string>("data_oyun");
                    Debug.LogWarning("[USERDATA] Sunucu Kayıt No daha büyük " + ServerSaveVersiyon + " " + Database.Instance.LocalKayitVersiyon);
                }
                else
                {
                    Debug.LogWarning("[USERDATA] Kullanicinin Offline Kaydi Daha Yeni !!! " + ServerSaveVersiyon + " " + Database.Instance.LocalKayitVersiyon);
                }
                Debug.LogWarning(new DateTime(this.ServerLastSaveTime) + " Server \n" + Database.Instance.LocalKayitTarihi + " Local");

                Debug.Log("--- User Parsed From JSON --- " + UserId);
                Debug.Log(Utils.ToJson(this, false));
            }
            catch (Exception e)
            {
                Debug.LogError("UserParse " + e.Message + e.StackTrace);
                Debug.Log(Utils.ToJson(this, true));
            }
        }

        /// <summary>
        /// Checks the Game Center ids first, then the Google Play ids; a match needs a non-empty
        /// local id equal to the server's. The Facebook ids are accepted but not compared, so ids
        /// matching only on Facebook give false.
        /// </summary>
        public bool IsSameUser(string localFacebookId, string localGameCenterId, string localGooglePlayId,
            string serverFacebookId, string serverGameCenterId, string serverGooglePlayId)
        {

            Debug.Log("IsSameUser");
            Debug.Log(localGameCenterId + " - " + serverGameCenterId);
            Debug.Log(localGooglePlayId + " - " + serverGooglePlayId);

            if (!string.IsNullOrEmpty(localGameCenterId) && localGameCenterId == serverGameCenterId)
            {
                return true;
            }
            if (!string.IsNullOrEmpty(localGooglePlayId) && localGooglePlayId == serverGooglePlayId)
            {
                return true;
            }
            return false;
        }
    }
}
