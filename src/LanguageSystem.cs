/*
 * Loads a text asset of '@'-separated rows into a static table keyed by each row's first column,
 * where a column's index matches a Language enum value. At Start it gathers the Text objects whose
 * current text is a known key and rewrites them in the stored language. ChangeLanguage rewrites
 * those remembered texts, saves the choice to Database and raises OnLanguageChanged. GetString and
 * the localizedText extension translate single keys at runtime and fall back to the key itself.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LanguageSystem : SingletonBehaviour<LanguageSystem>
{
    const string PreLog = "[LANG] ";
    public TextAsset LanguageDataText;
    Dictionary<Text, string> AllTexts = new Dictionary<Text, string>();
    /// <summary>
    /// Static, so the table survives across instances and Awake parses the asset only while it is
    /// still empty.
    /// </summary>
    static SortedList<string, string[]> SortedData = new SortedList<string, string[]>();

    /// <summary> Oyun ilk Açıldığında  </summary>
    protected override void Awake()
    {
        base.Awake();

        if (SortedData.Count == 0)
        {
            // Splitting on both characters turns each "\r\n" into an extra empty line, which
            // yields an empty key.
            var Lines = LanguageDataText.text.Split('\n', '\r');
            SortedData = new SortedList<string, string[]>(Lines.Length);
            for (int i = 0; i < Lines.Length; i++)
            {
                var sp = Lines[i].Split('@');
                try
                {
                    // Add throws on a duplicate key, so the first row with a key wins and later
                    // ones, including repeated empty lines, are silently dropped.
                    SortedData.Add(sp[0], sp);
                }
                catch (Exception)
                {
                }
            }
            Debug.Log(PreLog + " Parsed Data :" + SortedData.Count);
        }

    }

    void Start()
    {
        ChangeLanguage(CurrentLanguage, true);
    }


    public System.Action<Language> OnLanguageChanged;
    Language CurrentLanguage
    {
        // The stored int is the enum value, so it doubles as the column index into each row.
        get { return (Language)Database.Instance.Lang; }
        set { Database.Instance.Lang = (int)value; }
    }

    [SerializeField]
    public Language[] AvailableLanguages
    {
        get { return Enum.GetValues(typeof(Language)).Cast<Language>().ToArray(); }
    }



    [SerializeField]
    public int TextComponentcount
    {
        get { return AllTexts.Count; }
    }

    [SerializeField]
    public int DataStringCount
    {
        get { return SortedData.Count; }
    }

    /// <summary> Dili Değiştirme baslangic </summary>
    public void ChangeLanguage(int lang)
    {
        ChangeLanguage((Language)lang);
    }
    public void ChangeLanguage(Language lang, bool reFindTexts = false)
    {
        if (reFindTexts)
            FindSceneTextComponents();

        // Each dictionary value is the original key, not the text currently shown, so switching
        // languages repeatedly always looks up the same key.
        foreach (var item in AllTexts)
        {
            string[] value;
            if (SortedData.TryGetValue(item.Value, out value))
                item.Key.text = value[(int)lang];
            else
                Debug.LogError(PreLog + " Translation Not Found: " + item.Value, item.Key);
        }

        this.CurrentLanguage = lang;
        Debug.Log(PreLog + " Language Changed: " + lang);

        if (OnLanguageChanged != null)
            OnLanguageChanged(CurrentLanguage);
    }

    /// <summary> Dil dosyasındaki string karşılığını bular..!! </summary>
    public string GetString(string key)
    {
        // Column 0 holds the English key itself, so English returns the key without a lookup.
        if (CurrentLanguage == Language.English) return key;

        string[] value = null;
        if (SortedData.TryGetValue(key, out value))
            return value[(int)CurrentLanguage];

        return key;
    }

    /// <summary> Anahtarın satırı: her dil için bir çeviri, 0. sütun İngilizce anahtarın kendisi. Bulunamayan çeviri yerine anahtar gelir. </summary>
    public string[] FindTranslations(string key)
    {
        string[] value;
        if (!SortedData.TryGetValue(key, out value))
        {
            Debug.LogError(PreLog + " Translation Not Found: " + key);
            value = new string[0];
        }
        // An unknown key leaves an empty array, so all twelve languages fall back to the key. A
        // row with three columns yields its own values for English, Turkish and French and the key
        // for the rest.
        return AvailableLanguages.Select(l => (int)l < value.Length ? value[(int)l] : key).ToArray();
    }


    void FindSceneTextComponents()
    {
        Text[] sceneTexts = Resources.FindObjectsOfTypeAll<Text>();
        int length = sceneTexts.Length;
        string txt = null;
        AllTexts.Clear();

        for (int i = 0; i < length; i++)
        {
            txt = sceneTexts[i].text;
            // Only multi-character texts containing a letter that are already keys are tracked, so
            // "5" or "--" are skipped.
            if (txt.Length > 1 && txt.Any(char.IsLetter) && SortedData.ContainsKey(txt))
            {
                AllTexts.Add(sceneTexts[i], sceneTexts[i].text);
            }
        }
        Debug.Log(PreLog + " Found Texts :" + AllTexts.Count);
    }

    public void CheckDataFile()
    {
        if (!LanguageDataText)
            throw new UnityException(PreLog + "Dil Verisi Dosyası bulunamadı !!!");

        // Normalising CRLF first avoids the empty lines that splitting on both characters would
        // create. Every row is compared with the first row's column count.
        var Lines = LanguageDataText.text.Replace("\r\n", "\n").Split('\r', '\n');
        int Columns = Lines[0].Split('@').Length;


        for (int i = 0; i < Lines.Length; i++)
        {
            var sp = Lines[i].Split('@');
            if (sp.Length != Columns)
                Debug.LogError(PreLog + "Dil Verisinde " + (i + 1) + ". satır, " + sp.Length + " sütunlu !!!");

        }
        Debug.Log(PreLog + " Checked: " + SortedData.Count);
    }



    public enum Language
    {
        English, Turkish, French, German,
        Spanish, Russian, China, Portuguese,
        Japanese, Endonez, Korean, Italian
    }


}


/// <summary> Text Uzantılarında Localized Methodu kullanıma sunar!! </summary>
public static class LocalizedExt
{
    /// <summary> Düzenlebilir Text Componenetlerinde Yazıyı otomatik çevirir  </summary>
    public static void localizedText(this Text text, string str)
    {
        // Blank or null input is assigned as is, without a lookup.
        if (string.IsNullOrWhiteSpace(str))
            text.text = str;
        else
            text.text = LanguageSystem.Instance.GetString(str);
    }

}
