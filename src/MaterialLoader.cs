using UnityEngine;

/// <summary>
/// The current bus's paint. Material i is unlocked by PlayerPrefs Car_{busId}_Material_{i} = 1, as
/// GPG_CloudSaveSystem saves it; the first is always owned.
/// </summary>
public class MaterialLoader : MonoBehaviour
{
    public Material[] Materials;
    public Renderer Govde;

    string AktifKey
    {
        get { return "Car_" + Database.Instance.CurrentBus + "_AktifMaterial"; }
    }

    public int GetAktifMaterial()
    {
        return PlayerPrefs.GetInt(AktifKey, 0);
    }

    /// <summary>
    /// A locked material falls back to the first. With kaydet the choice is kept as the active one.
    /// </summary>
    public void LoadMaterial(int index, bool kaydet)
    {
        if (index != 0 && PlayerPrefs.GetInt("Car_" + Database.Instance.CurrentBus + "_Material_" + index, 0) != 1)
            index = 0;
        if (Govde && index < Materials.Length)
            Govde.material = Materials[index];
        if (kaydet)
            PlayerPrefs.SetInt(AktifKey, index);
    }
}
