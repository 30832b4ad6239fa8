/*
 * Keeps the signed-in user's record in step with the server. Signing in triggers a load. If that
 * load reports "no_user", the code falls back to a save, which registers the user on the server.
 * Saves also run on scene load once 20 seconds of play have passed, on quit, and on pause when
 * more than 10 seconds have passed since the last successful save. Each of these runs only when
 * the user is signed in to some network. Save callbacks set LastUserSavedTime and the pause
 * handler reads it, and number keys fire the same calls by hand.
 */
using API;
using Ralleria;
using Objects;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Ralleria.Managers
{
    public class PlayerManager : SingletonBehaviour<PlayerManager>
    {
        public UserData CurrentUser;

        [Multiline]
        public string databaseJson;
        /// <summary>
        /// UserDataReceived fires after a successful load; UserDataReceiveFailed fires when a load
        /// fails for any reason other than "no_user".
        /// </summary>
        public Action UserDataReceived, UserDataReceiveFailed;
        public UnityEvent UserChanged;

        /// <summary>
        /// UTC ticks of the last successful save; it stays 0 until the first one, so the first
        /// pause check sees a huge span and saves.
        /// </summary>
        public long LastUserSavedTime = 0;
        /// <summary>
        /// Vote value sent by debug key 6.
        /// </summary>
        public int voteId = 5;
        public int LocalSaveSecondsEarly = 1800;

        public bool SaveToServerOnPause = true;

        void Start()
        {
            // Sign In olunca otomatik Load Et
            ServisKontrol.Instance.SignIn.AddListener(() => LoadUserData());
            // Sign-out swaps in a fresh UserData, so the next load is built from that object's
            // IdDict.
            ServisKontrol.Instance.SignOut.AddListener(() => CurrentUser = new UserData());
            // Sahne yüklenince güncelle
            SceneManager.sceneLoaded += (s, m) =>
            {
                if (!ServisKontrol.SignedInAnyNetwork)
                {
                    Debug.Log("SceneManager.sceneLoaded SaveUserData False: NotLoggedIn ");
                    return;
                }

                // Time.time counts seconds since startup, so a scene loaded at 12 seconds skips
                // saving and one loaded at 25 seconds saves.
                if (Time.time > 20)
                {
                    SaveUserData();
                }
                else
                {
                    Debug.Log("SaveUserData sceneLoaded: Not Passed 20 Seconds");
                }
            };

            CConsole.ActionsNoArg.Add("userdata", () => CConsole.Log(CurrentUser.ToJson(true), Color.cyan));
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                LoadUserData();
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                SaveUserData();
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                Debug.Log(CurrentUser.GameDataJson);
                // Copies the game data into the inspector-visible field so it can be read in the
                // editor.
                databaseJson = CurrentUser.GameDataJson;
            }

            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                Debug.Log(Database.Instance.ToJson(true));
                databaseJson = CurrentUser.GameDataJson;
            }

            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                SurveySystem.Instance.GetAvailableSurveys();
            }
            // The vote and the sample sign-in change real data, so a shipped build ignores them.
            if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Alpha6))
            {
                SurveySystem.Instance.Vote(SURVEY_SOLUTION.FUN, voteId);
            }


            if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Alpha7))
            {
                PlayerManager.Instance.CurrentUser.GooglePlayId = "gfake_google_pplay_id";
                Database.Instance.Username = "SampleDriver";
                Database.Instance.Save();
                // Invoking SignIn runs the listener added in Start, so this loads data for the
                // sample id.
                ServisKontrol.Instance.SignIn.Invoke();
            }
        }


        private void OnApplicationQuit()
        {
            if (!ServisKontrol.SignedInAnyNetwork)
            {
                Debug.Log("OnApplicationQuit SaveUserData False: NotLoggedIn ");
                return;
            }

            SaveUserData();
        }


        private void OnApplicationPause(bool pause)
        {
            // The flag is checked before sign-in, so turning it off silences pause saves entirely.
            if (!SaveToServerOnPause)
            {
                Debug.Log("SaveToServerOnPause Disabled ");

                return;
            }

            if (!ServisKontrol.SignedInAnyNetwork)
            {
                Debug.Log("OnApplicationPause SaveUserData False: NotLoggedIn ");
                return;
            }

            // Saves only when the app is going into pause, not when it resumes, and only after
            // GameManager reports the app started.
            if (GameManager.AppStarted && pause)
            {
                // A tick is 100 ns; a save 8 seconds ago gives 80,000,000 ticks, TotalSeconds 8,
                // so nothing is saved.
                var span = TimeSpan.FromTicks(DateTime.UtcNow.Ticks - LastUserSavedTime);
                if (span.TotalSeconds > 10)
                {
                    SaveUserData();
                }
                else
                {
                    Debug.Log("10 saniye geçmediğinden kayıt yapılmadı");
                }
            }
        }

        public void LoadUserData()
        {
            Manager.GetUserData(CurrentUser.IdDict).Then(response =>
            {
                if (response.Success)
                {
                    OnUserDataLoaded(response);
                }
                else
                {
                    // "no_user" means the server has no record for these ids, so saving creates
                    // one instead of failing.
                    if (response.Desc == "no_user")
                    {
                        Debug.Log("Sunucuda bu kullanici mevcut olmadiği için Kullaniciyi Sunucuya Kaydediyoruz...");
                        SaveUserData();
                    }
                    else
                    {
                        UserDataReceiveFailed?.Invoke();
                    }
                }
            });
        }

        public void SaveUserData()
        {
            var request = new Request();
            // The request carries the id entries, then name, mail, local save version and the game
            // data JSON.
            request.AddRange(CurrentUser.IdDict);
            request.Add("adi", Database.Instance.Username);
            request.Add("mail", Database.Instance.Email);

            request.Add("versiyon", Database.Instance.LocalKayitVersiyon.ToString());
            request.Add("data_oyun", CurrentUser.GameDataJson);

            Manager.SetUserData(request).Then(response =>
            {
                OnUserDataSaved(response);
            });
        }

        private void OnUserDataLoaded(Response response)
        {
            // Local data is parsed and saved to disk before listeners hear of the load.
            CurrentUser.Parse(response.Json);

            Database.Instance.Save();

            UserDataReceived();
        }

        private void OnUserDataSaved(Response response)
        {
            if (response.Success)
            {
                // Only successful saves move the timestamp, so a failed save does not hold back
                // the next pause save.
                LastUserSavedTime = DateTime.UtcNow.Ticks;

                // The server's kisi_id becomes the user's id, including for a newly created user.
                CurrentUser.UserId = response.Json.Value<string>("kisi_id");
                Debug.Log("--- User Saved To Server --- ");

                if(response.Desc == "yeni_kisi_id")
                {
                    Debug.Log("New User Created ");
                }
            } else
            {
                Debug.LogError("--- User Couldnt Saved To the Server ---\n" + response.Desc);
            }
        }
    }
}
