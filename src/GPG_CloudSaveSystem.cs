/*
 * Saves and restores the game's PlayerPrefs values and Database level and bus lists in one Google
 * Play Games saved-game slot. OyunuKaydet and KayitliOyunuYukle both open the same slot and set
 * kaydediliyorMu, which tells SavedGameOpened which branch to take. The save branch serializes
 * with VeriyiAl and commits the bytes. The load branch reads the bytes and applies them through
 * VeriyiYaz. Neither flow starts unless the active social user is authenticated.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;


public class GPG_CloudSaveSystem
{

    /// <summary>
    /// Saving and loading use this same slot name, so each save overwrites the one slot that a
    /// later load reads.
    /// </summary>
    static string m_saveName = "oyun";  // cihaz başına farklı kayıt açmak için cihaz id sini verilebilir
    private static GPG_CloudSaveSystem _instance;// Singleton 

    // Kaydetme ve okumada tetikleme için
    public Action KayitDinle;
    /// <summary>
    /// KayitDinle runs after a successful commit. KayitOkuDinle runs after read data is applied or
    /// found empty, but not when the cloud returns null data or an error status.
    /// </summary>
    public Action KayitOkuDinle;

    /// <summary>
    /// Set just before the slot is opened and read later in SavedGameOpened, so a second call made
    /// before that callback arrives changes the branch it takes.
    /// </summary>
    private bool kaydediliyorMu = false;

	/// <summary>
	/// Holds the last text built by VeriyiAl or read from the cloud; VeriyiYaz parses whatever is
	/// stored here.
	/// </summary>
	string veri = string.Empty;
    public string okunanVeri = string.Empty;
    /// <summary>
    /// Created on first access and returned on every later access, so all callers share one flag,
    /// one veri and one set of listeners.
    /// </summary>
    public static GPG_CloudSaveSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GPG_CloudSaveSystem();
            }
            return _instance;
        }
    }
    
    bool Authenticated
    {
        get
        {                            
            return Social.Active.localUser.authenticated; // kayit islemi icin oyuncu google plus izinli olmasi lazim
        }
    }



	/// <summary>
	/// Builds a '!'-separated key list and value list, joined by '#'. Keys starting with '*' are
	/// levels, '?' are buses and '&amp;' are owned material pref keys; other keys are plain int
	/// prefs. Example: with Gold 2000, Pearl 50 and one level L1, keys run Gold!Pearl!...!*L1 and
	/// values run 2000!50!...!L1.
	/// </summary>
	private byte[] VeriyiAl()
    {
        // Cloud Save a eklenecek bilgilerle string olustur
     	string Keyler = "Gold!Pearl!GoldRate!PearlRate!LifeRate!ADSEnabled!fg_facebook!fg_insta!fg_twitter!fg_youtube!fg_vote!fg_anotherGame!CurrentBus!video_odul_idh-8PBx7isoM!video_odul_idgOc1dAcfCfk!video_odul_idLkZaMJ-DLus!video_odul_id5Gtio4V1L3o!video_odul_idHT666XwJR2s!video_odul_id3qNjt04bpQM!video_odul_idzRpNirJfuzs!video_odul_idmdgljWs60hk!video_odul_idL62ueMB0E5E!QualityLevel!1Time_Class_para miktari!1Time_Class_languageselect!1Time_Class_blabal!1Time_Class_ULTRA!ilk_kalite!Lang!ControllerType!CurrentCamera!Mute!MuteMusic!";
        // Values must follow the key list's order exactly, because VeriyiYaz pairs keys and values
        // by position.
        string Valuelar = PlayerPrefs.GetInt("Gold", 2000) + "!" + PlayerPrefs.GetInt("Pearl", 50) + "!" + PlayerPrefs.GetInt("GoldRate", 1) + "!" + PlayerPrefs.GetInt("PearlRate", 1) + "!" + PlayerPrefs.GetInt("LifeRate", 1) +
          "!" + PlayerPrefs.GetInt("ADSEnabled", 1) + "!" + PlayerPrefs.GetInt("fg_facebook") + "!" + PlayerPrefs.GetInt("fg_insta") + "!" + PlayerPrefs.GetInt("fg_twitter") + "!" + PlayerPrefs.GetInt("fg_youtube") + "!" + PlayerPrefs.GetInt("fg_vote") + "!" + PlayerPrefs.GetInt("fg_anotherGame") +
                      "!" + PlayerPrefs.GetInt("CurrentBus", 0) + "!" + PlayerPrefs.GetInt("video_odul_idh-8PBx7isoM") + "!" + PlayerPrefs.GetInt("video_odul_idgOc1dAcfCfk") + "!" + PlayerPrefs.GetInt("video_odul_idLkZaMJ-DLus") +
                      "!" + PlayerPrefs.GetInt("video_odul_id5Gtio4V1L3o") + "!" + PlayerPrefs.GetInt("video_odul_idHT666XwJR2s") + "!" + PlayerPrefs.GetInt("video_odul_id3qNjt04bpQM") + "!" + PlayerPrefs.GetInt("video_odul_idzRpNirJfuzs") + "!" + PlayerPrefs.GetInt("video_odul_idmdgljWs60hk") +
                      "!" + PlayerPrefs.GetInt("video_odul_idL62ueMB0E5E") + "!" + PlayerPrefs.GetInt("QualityLevel") + "!" + PlayerPrefs.GetInt("1Time_Class_para miktari") + "!" + PlayerPrefs.GetInt("1Time_Class_languageselect") + "!" + PlayerPrefs.GetInt("1Time_Class_blabal") + "!" + PlayerPrefs.GetInt("1Time_Class_ULTRA") +
                      "!" + PlayerPrefs.GetInt("ilk_kalite") + "!" + PlayerPrefs.GetInt("Lang") + "!" + PlayerPrefs.GetInt("ControllerType") + "!" + PlayerPrefs.GetInt("CurrentCamera", 1) + "!" + PlayerPrefs.GetInt("Mute") + "!" + PlayerPrefs.GetInt("MuteMusic") + "!";


         #region levels and busses
         // Levels and buses store their own name as the value, so a restore only needs the value.
         foreach (string level in Database.Instance.Levels)
         {
			Keyler+="*"+level+"!";
			Valuelar +=level+"!";
         }
         foreach (string bus in Database.Instance.Busses)
         {
			Keyler+="?"+bus+"!";
			Valuelar+=bus+"!";
         }	
	
	
		// Only material slots whose pref equals 1 are written, so a restore can grant a material
		// but never clears one.
		foreach (string bus in Database.Instance.Busses)
         {
             for (int i = 0; i < GameConfigs.BirAracIcinToplamMaterialSayisi; i++)
             {
                 int mat = PlayerPrefs.GetInt("Car_" + GameConfigs.GetBusID(bus) + "_Material_" + i, 0);
                 if (mat == 1)
                 {
                     Keyler+="&"+"Car_" + GameConfigs.GetBusID(bus) + "_Material_" + i+"!";
                     Valuelar+=mat+"!";
                 }
             }
         }
 		// The fixed part makes both strings end with '!', so this removes exactly one trailing
 		// separator and the two lists keep equal counts after Split.
 		Keyler=Keyler.Substring(0, Keyler.Length -1);
		Valuelar=Valuelar.Substring(0, Valuelar.Length -1);

		Debug.Log("Keyler="+Keyler);
		Debug.Log("Valuelar="+Valuelar);

		// Level and bus names must not contain '#' or '!', because VeriyiYaz splits on those
		// characters.
		veri = Keyler+"#"+Valuelar;





        #endregion
        return System.Text.Encoding.UTF8.GetBytes(veri);
    }

    /// <summary>
    /// Okunan Veriyi Yaz
    /// </summary>
    private void VeriyiYaz()
    {

		// Any exception, such as a value that is not an integer or fewer values than keys, is
		// caught and logged. Entries written before the failure stay in place.
		Debug.Log("Biraz sonra yazilacak");
		if (veri != string.Empty)
		{		
			try
			{
                string[] parca = veri.Split('#');

                string[] basliklar = parca[0].Split('!');
                string[] degerler = parca[1].Split('!');

				Debug.Log("GPG_Veriler Key Length="+basliklar.Length);

				Debug.Log("GPG_Veriler Value Length="+degerler.Length);

				Debug.Log("GPG_Veriler="+veri);
				Database data = Database.Instance;
				for(int i=0;i < basliklar.Length ;i++)
				{
					if(basliklar[i].StartsWith("*"))
					{						
						data.addLevel(degerler[i]);
						
					}
					else if(basliklar[i].StartsWith("?"))
					{						
						data.addBus(degerler[i]);
					}
                    else if (basliklar[i].StartsWith("&"))
                    {
                        // Drops the leading '&' to get back the pref key, for example
                        // &Car_3_Material_0 becomes Car_3_Material_0.
                        PlayerPrefs.SetInt(basliklar[i].Substring(1, basliklar[i].Length - 1), Int32.Parse(degerler[i]));
                    }
					else
					{
						PlayerPrefs.SetInt(basliklar[i],Int32.Parse(degerler[i]));
                    }
                }	
        

				
				Debug.Log("GPG_Veriler Yazildi");

			}
			catch(Exception e)
			{
				Debug.Log("GPG_Oyun verileri yazilirken hata:"+e.Message);
			}
			
		}
		else
		{
			Debug.Log("GPG_Veri yuklendi ama ici bos");
			PlayerPrefs.DeleteAll();				
		}
		try
        {
            // The call sits inside try/catch, so an unset listener or an exception from the
            // listener does not propagate.
            KayitOkuDinle();
        }
        catch (Exception)
        {
        }

    }


    #region Kayitli Oyun Yukleme 
    public void KayitliOyunuYukle()
    {
        // sadece yukleme yapilacak
        if (Authenticated)
        {
            Debug.Log("GPG_Oyun verisi buluttan yuklenecek");
            // False sends SavedGameOpened to the read branch. Conflicts are resolved automatically
            // by keeping the most recently saved version.
            kaydediliyorMu = false;
           ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseMostRecentlySaved, SavedGameOpened);
        }

    }
    #endregion

    #region Google Cloud Kaydetme & yükleme
    /// <summary>
    /// Cloud Kaydetme
    /// </summary>
    public void OyunuKaydet()
    {
        if (Authenticated)
        {
            Debug.Log("GPG_Oyun Kaydediliyor");
            kaydediliyorMu = true;
           ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseMostRecentlySaved, SavedGameOpened);
        }
        else
        {
            Debug.Log("GPG_Kurulmadi!");
        }
    }



    /// <summary>
    /// Both opens share this callback. A failed status is only logged and no listener is invoked.
    /// </summary>
    private void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {

            // Oyunu Kaydetme
            if (kaydediliyorMu)
            {

                // Data is built when the open callback runs, so it reflects the prefs at that
                // moment rather than when OyunuKaydet was called.
                byte[] buffer = VeriyiAl();



                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
				
        // GetInt has no default here, so a missing key shows 0, unlike VeriyiAl's defaults of 2000
        // and 50.
        builder=builder.WithUpdatedDescription("Gold: " +  PlayerPrefs.GetInt("Gold")+", Cash: "+PlayerPrefs.GetInt("Pearl"));

               SavedGameMetadataUpdate updatedMetadata = builder.Build();
               ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, buffer, OyunKaydiYazildi);
            }

            // Oyunu Yükleme
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }

        }
        else
        {
            Debug.LogWarning("GPG_Oyun kaydi acilirken hata: " + status);
        }
    }

    /// <summary>
    /// Null data returns without notifying listeners. Empty text notifies without being applied.
    /// Any other text replaces veri and is applied.
    /// </summary>
    private void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)


    {

        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("GPG_SaveGameLoaded, success=" + status);

            if (data == null)
            {

                Debug.Log("GPG_Bulutta veri yok");
                // ilk yükleme
                return;
            }
            Debug.Log("GPG_Oyun verileri alindi");
            okunanVeri = System.Text.Encoding.UTF8.GetString(data);
            // VeriyiYaz wipes every pref on an empty veri, so an empty save is not applied.
            if (okunanVeri == string.Empty)
            {
                KayitOkuDinle();
                return;
            }
            veri = okunanVeri;
            VeriyiYaz();

        }
        else
        {
            Debug.LogWarning("GPG_Oyun kaydi okunurken hata: " + status);
        }
    }



    private void OyunKaydiYazildi(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("GPG_Oyun Kaydedildi");
            try
            {
            KayitDinle();
			}
        catch (Exception)
        {
        }

        }
		else
        {
            Debug.LogWarning("GPG_Oyunu Kaydederken Hata: " + status);
        }
    }
    #endregion

    #region google kayiti UI dan yukleme
    /// <summary>
    /// Shows the saved-game picker and only logs the chosen save's file name and description;
    /// nothing is loaded.
    /// </summary>
    public void KayitliOyunlariGoster()
    {
        KayitliOyunlarUI(Social.localUser, (
            (status, game) =>
            {
                Debug.Log("GPG_Tiklanan Kayitli Oyunun;");
                Debug.Log("GPG_Dosya Ismi=" + game.Filename);
                Debug.Log("GPG_Aciklama=" + game.Description);

            }));
    }

    private void KayitliOyunlarUI(ILocalUser user, Action<SelectUIStatus, ISavedGameMetadata> callback)
    {
        // The picker lists at most one save and offers no create or delete option. The callback
        // runs only when a save is picked; other statuses are ignored.
        uint maxNumToDisplay = 1;
        bool showCreateSaveUI = false;
        bool showDeleteSaveUI = false;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        if (savedGameClient != null)
        {
            savedGameClient.ShowSelectSavedGameUI(user.userName + "'s Saved Games",
                maxNumToDisplay,
                showCreateSaveUI,
                showDeleteSaveUI,
                (status, SaveGame) =>
                {
                    if (status == SelectUIStatus.SavedGameSelected)
                    {
                        if (callback != null)
                        {
                            callback(status, SaveGame);
                        }
                    }
                });
        }
        else
        {
            Debug.LogError("GPG_Kayitli Oyunlar Clienti bos");
        }
    }
    #endregion

}
