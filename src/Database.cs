using System;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The saved game state. Each property reads and writes its own PlayerPrefs key, so the cloud save
/// reads live values, and a Database deserialized from JSON writes the state it carries.
/// </summary>
[Serializable]
public class Database
{
    public static Database Instance { get; } = new Database();

    /// <summary>
    /// Raised on every change of Pearl.
    /// </summary>
    public static event Action PearlChanged;

    static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
    static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
    static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

    static T GetJson<T>(string key, T defaultValue)
    {
        string json = PlayerPrefs.GetString(key);
        return string.IsNullOrEmpty(json) ? defaultValue : JsonConvert.DeserializeObject<T>(json);
    }

    static void SetJson(string key, object value) { PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value)); }

    static DateTime GetDate(string key) { return long.TryParse(PlayerPrefs.GetString(key), out long ticks) ? new DateTime(ticks, DateTimeKind.Utc) : DateTime.MinValue; }
    static void SetDate(string key, DateTime value) { PlayerPrefs.SetString(key, value.Ticks.ToString()); }

    // The defaults are those of GPG_CloudSaveSystem.VeriyiAl.
    public int Gold { get { return GetInt("Gold", 2000); } set { PlayerPrefs.SetInt("Gold", value); } }
    public int Pearl { get { return GetInt("Pearl", 50); } set { PlayerPrefs.SetInt("Pearl", value); PearlChanged?.Invoke(); } }
    public int GoldRate { get { return GetInt("GoldRate", 1); } set { PlayerPrefs.SetInt("GoldRate", value); } }
    public int PearlRate { get { return GetInt("PearlRate", 1); } set { PlayerPrefs.SetInt("PearlRate", value); } }
    public int LifeRate { get { return GetInt("LifeRate", 1); } set { PlayerPrefs.SetInt("LifeRate", value); } }
    public bool ADSEnabled { get { return GetBool("ADSEnabled", true); } set { SetBool("ADSEnabled", value); } }

    public bool fg_vote { get { return GetBool("fg_vote"); } set { SetBool("fg_vote", value); } }
    public bool fg_facebook { get { return GetBool("fg_facebook"); } set { SetBool("fg_facebook", value); } }
    public bool fg_insta { get { return GetBool("fg_insta"); } set { SetBool("fg_insta", value); } }
    public bool fg_anotherGame { get { return GetBool("fg_anotherGame"); } set { SetBool("fg_anotherGame", value); } }

    public int CurrentBus { get { return GetInt("CurrentBus"); } set { PlayerPrefs.SetInt("CurrentBus", value); } }

    /// <summary>
    /// Storing the level tells the scene's LevelLoader listeners.
    /// </summary>
    public int QualityLevel
    {
        get { return GetInt("QualityLevel"); }
        set
        {
            PlayerPrefs.SetInt("QualityLevel", value);
            LevelLoader.Instance?.QualityChanged?.Invoke();
        }
    }

    public int Lang { get { return GetInt("Lang"); } set { PlayerPrefs.SetInt("Lang", value); } }
    public bool Mute { get { return GetBool("Mute"); } set { SetBool("Mute", value); } }
    public bool MuteMusic { get { return GetBool("MuteMusic"); } set { SetBool("MuteMusic", value); } }

    /// <summary>
    /// True until the first run has shown the language screen.
    /// </summary>
    public bool first { get { return GetBool("first", true); } set { SetBool("first", value); } }

    /// <summary>
    /// Owned free maps as bits by their index in GameConfigs.FreeMaps, so owning the first one is 1.
    /// </summary>
    public int FreeMap { get { return GetInt("FreeMap"); } set { PlayerPrefs.SetInt("FreeMap", value); } }

    /// <summary>
    /// A new game owns the first level and the first bus.
    /// </summary>
    public string[] Levels { get { return GetJson("Levels", new[] { GameConfigs.Levels[0] }); } set { SetJson("Levels", value); } }
    public string[] Busses { get { return GetJson("Busses", new[] { GameConfigs.Busses[0] }); } set { SetJson("Busses", value); } }

    public int[] OyunaGirilenGunler { get { return GetJson("OyunaGirilenGunler", new int[0]); } set { SetJson("OyunaGirilenGunler", value); } }
    public string[] StoredCustomParams { get { return GetJson("StoredCustomParams", new string[0]); } set { SetJson("StoredCustomParams", value); } }

    public DateTime HediyeSandigiSonVerilmeTarihi { get { return GetDate("HediyeSandigiSonVerilmeTarihi"); } set { SetDate("HediyeSandigiSonVerilmeTarihi", value); } }
    public int GoldSandikKullanimAdedi { get { return GetInt("GoldSandikKullanimAdedi"); } set { PlayerPrefs.SetInt("GoldSandikKullanimAdedi", value); } }

    public string UserId { get { return PlayerPrefs.GetString("UserId"); } set { PlayerPrefs.SetString("UserId", value); } }
    public string GooglePlayId { get { return PlayerPrefs.GetString("GooglePlayId"); } set { PlayerPrefs.SetString("GooglePlayId", value); } }
    public string GameCenterId { get { return PlayerPrefs.GetString("GameCenterId"); } set { PlayerPrefs.SetString("GameCenterId", value); } }
    public string Username { get { return PlayerPrefs.GetString("Username"); } set { PlayerPrefs.SetString("Username", value); } }
    public string Email { get { return PlayerPrefs.GetString("Email"); } set { PlayerPrefs.SetString("Email", value); } }

    public int LocalKayitVersiyon { get { return GetInt("LocalKayitVersiyon"); } set { PlayerPrefs.SetInt("LocalKayitVersiyon", value); } }
    public DateTime LocalKayitTarihi { get { return GetDate("LocalKayitTarihi"); } set { SetDate("LocalKayitTarihi", value); } }

    public bool CheckLevel(string name) { return Levels.Contains(name); }

    public void addLevel(string name)
    {
        if (!CheckLevel(name))
            Levels = Levels.Add(name);
    }

    public bool CheckBus(string name) { return Busses.Contains(name); }

    public void addBus(string name)
    {
        if (!CheckBus(name))
            Busses = Busses.Add(name);
    }

    /// <summary>
    /// A free map is on sale once the level at its index in GameConfigs.FreeMapOpenLevel is unlocked.
    /// </summary>
    public bool CheckFreeMap(string name)
    {
        int id = GameConfigs.GetFreeMapID(name);
        return id != -1 && CheckLevel(GameConfigs.FreeMapOpenLevel[id]);
    }

    public bool CheckHadFreeMap(string name)
    {
        int id = GameConfigs.GetFreeMapID(name);
        return id != -1 && (FreeMap & 1 << id) != 0;
    }

    /// <summary>
    /// Buys the map with gold at its GameConfigs.FreeMapPrices entry; false when it is unknown, already
    /// owned or the gold is short.
    /// </summary>
    public bool addFreeMap(string name)
    {
        int id = GameConfigs.GetFreeMapID(name);
        if (id == -1 || CheckHadFreeMap(name) || Gold < GameConfigs.FreeMapPrices[id])
            return false;
        Gold -= GameConfigs.FreeMapPrices[id];
        FreeMap |= 1 << id;
        return true;
    }

    /// <summary>
    /// Counts the local save version up, stamps its time and writes PlayerPrefs.
    /// </summary>
    public void Save()
    {
        LocalKayitVersiyon++;
        LocalKayitTarihi = DateTime.UtcNow;
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Back to a new game.
    /// </summary>
    public void Reset()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }
}
