/*
 * Shows a panel comparing local save figures with figures parsed from a server JSON string, then
 * lets the player pick one side. Each pick button opens a confirmation dialog, and confirming
 * saves the database, reports the choice through the callback (true for cloud, false for local)
 * and hides the panel.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralleria{
	public class ChooseCloudOrLocalData : MonoBehaviour {
		
		[Header("Local")]
		public Text LocalMoney;
		public Text LocalGold, LocalCarAmount, LocalUnlockedLevels;
		public Button LocalChoose;

		[Header("Cloud")]
		public Text CloudMoney;
		public Text CloudGold, CloudCarAmount, CloudUnlockedLevels;
		public Button CloudChoose;

		[Space]
		public DialogBox AreYouSure;

		public void Show(string serverDataJson,Action<bool> callBack){
			Debug.LogWarning (serverDataJson);
			gameObject.SetActive (true);
			var jsonObject = default(JObject);
			try {
				jsonObject = JObject.Parse (serverDataJson);
			} catch(Exception e) {
				Debug.LogError (e.ToJson ());
			}	

			// Local figures come from the Database singleton, and counts are array lengths, so
			// five Busses entries show "5".
			LocalMoney.text = Database.Instance.Gold.ToString ();
			LocalGold.text = Database.Instance.Pearl.ToString ();
			LocalCarAmount.text = Database.Instance.Busses.Length.ToString();
			LocalUnlockedLevels.text = Database.Instance.Levels.Length.ToString();

			CloudMoney.text = jsonObject ["Gold"].Value<int> ().ToString ();
			CloudGold.text =jsonObject ["Pearl"].Value<int> ().ToString ();
			// Count on "Busses" counts that token's children, matching the local array length.
			CloudCarAmount.text =jsonObject ["Busses"].Count().ToString ();
			CloudUnlockedLevels.text =jsonObject ["Levels"].Count().ToString ();

			// Clearing first matters because Show can run again on the same buttons, and stacked
			// handlers would fire the callback repeatedly.
			LocalChoose.onClick.RemoveAllListeners ();
			LocalChoose.onClick.AddListener (() => {
				AreYouSure.Show(()=>{
					Debug.LogWarning("--- Server Data Dismissed (User Chanceled) ---");

					Database.Instance.Save();

					// A null callback is allowed.
					if (callBack != null) {
                        callBack (false);
                    }

                    gameObject.SetActive (false);
                });
			});
			CloudChoose.onClick.RemoveAllListeners ();
			CloudChoose.onClick.AddListener (() => {
				AreYouSure.Show(()=>{
                    var db = serverDataJson.FromJson<Database> ();
                    Debug.LogWarning("--- Server Data Choosed (User Selected) --- ");
                    Database.Instance.Save();

					if (callBack != null) {
                        callBack (true);
                    }

                    gameObject.SetActive (false);
				});
            });
		}
	}
}
