/*
 * Wraps OneSignal push notifications. Start can register the stored email at sign-in, initialises
 * OneSignal with a handler for opened notifications, shows notifications that arrive while the app
 * is in focus as system notifications and records this device's OneSignal id once it is reported.
 * SendToOwn builds a notification payload with either a template id or per-language headings and
 * contents from LanguageSystem. It targets the recorded id and delays the send by DelaySeconds. It
 * therefore depends on the IdsAvailable callback having run first.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Objects;

namespace Ralleria.Managers
{
    public class NotificationManager : SingletonBehaviour<NotificationManager>
    {
        public const string OneSignalAppId = "YOUR_ONESIGNAL_APP_ID";
        /// <summary>
        /// Set asynchronously by the IdsAvailable callback in Start; SendToOwn targets this id.
        /// </summary>
        public string OneSignalId;

        /// <summary>
        /// When true, Start adds a sign-in listener that sends the stored email to OneSignal.
        /// </summary>
        public bool StoreEmail = false;

        private void Start()
        {
            if (StoreEmail)
            {
                // The listener reads Email at sign-in time, so it uses the value current then, and
                // skips an empty email.
                ServisKontrol.Instance.SignIn.AddListener(() =>
                {
                    if (!string.IsNullOrEmpty(Database.Instance.Email))
                    {
                        OneSignal.SetEmail(Database.Instance.Email);
                    }
                });
            }
            // The builder chain registers the opened handler; EndInit completes initialisation.
            OneSignal.StartInit(OneSignalAppId).
              HandleNotificationOpened(HandleNotificationOpened).
              EndInit();

            // Notifications that arrive while the app is in focus appear as system notifications
            // rather than in-app alerts.
            OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

            // The callback fires later, so OneSignalId stays unset until then.
            OneSignal.IdsAvailable((id, token) =>
            {
                OneSignalId = id;
                Debug.Log($"[NOTIFICATION] OneSignal:{id}\n{token}");
            });
        }

        // Gets called when the player opens the notification.
        private static void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            // Only logs the body and any additional data; opening a notification starts no game
            // action here.
            OSNotificationPayload payload = result.notification.payload;
            var messageBody = payload.body;
            print("GameControllerExample:HandleNotificationOpened: " + messageBody);

            var additionalData = payload.additionalData;
            if (additionalData == null)
            {
                Debug.Log($"[HandleNotificationOpened] Additional Data == null");
            }
            else
            {
                Debug.Log($"[HandleNotificationOpened] message {messageBody}, additionalData: {JsonConvert.SerializeObject(additionalData)}");
            }
        }

        public void SendToOwn(Notification notif)
        {
            var notification = new Dictionary<string, object>();

            // A template id takes precedence; headings and contents are then left out and the
            // template supplies the text.
            if (!string.IsNullOrEmpty(notif.TemplateId))
            {
                // Set template id
                notification["template_id"] = notif.TemplateId;
            }
            else
            {
                // Title and Message act as lookup keys. English uses them as written, index 0 is
                // never read, and each result needs at least 12 entries or indexing throws.
                var titles = LanguageSystem.Instance.FindTranslations(notif.Title);
                var messages = LanguageSystem.Instance.FindTranslations(notif.Message);
                // Keys must match OneSignal language codes; the order of indices 1 to 11 must
                // match LanguageSystem.Language's order.
                var headings = new Dictionary<string, string>()
                {
                    {"en", notif.Title},
                    {"tr", titles[1]},
                    {"fr", titles[2] },
                    {"de", titles[3] },
                    {"es", titles[4] },
                    {"ru", titles[5] },
                    {"zh-Hans", titles[6] },
                    {"pt", titles[7] },
                    {"ja", titles[8] },
                    {"id", titles[9] },
                    {"ko", titles[10] },
                    {"it", titles[11] }
                };
                // Built from the message translations in the same way as headings.
                var contents = new Dictionary<string, string>()
                {
                    {"en", notif.Message},
                    {"tr", messages[1]},
                    {"fr", messages[2] },
                    {"de", messages[3] },
                    {"es", messages[4] },
                    {"ru", messages[5] },
                    {"zh-Hans", messages[6] },
                    {"pt", messages[7] },
                    {"ja", messages[8] },
                    {"id", messages[9] },
                    {"ko", messages[10] },
                    {"it", messages[11] }
                };
                // Set headings
                notification["headings"] = headings;
                // Set contents
                notification["contents"] = contents;
            }

            // Set target OneSignalIDs
            var ids = new List<string>
            {
                OneSignalId
            };
            // Targets only this device, using whatever OneSignalId holds when the method runs.
            notification["include_player_ids"] = ids;

            // OPTIONAL: Delays the notification for a given amount of time in seconds.
            notification["send_after"] = DateTime.UtcNow.AddSeconds(notif.DelaySeconds).ToString("U");

            // Send
            OneSignal.PostNotification(notification, (responseSuccess) =>
            {
                UnityEngine.Debug.Log("Notification posted successful! Delayed by about " + notif.DelaySeconds + " secounds to give you time to press the home button to see a notification vs an in-app alert.\n" + JsonConvert.SerializeObject(responseSuccess));
            }, (responseFailure) =>
            {
                Debug.LogError("Notification failed to post:\n" + JsonConvert.SerializeObject(responseFailure));
            });
            // Logs the payload right after posting, before the success or failure callback runs.
            Debug.Log(Utils.ToJson(notification));
        }

        public void SendToEmail(string email)
        {
        }
    }
}
