using UnityEngine;

/// <summary>
/// The current bus's paint: the active material is kept per bus.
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
    /// With kaydet the choice is kept as the active one.
    /// </summary>
    public void LoadMaterial(int index, bool kaydet)
    {
        Govde.material = Materials[index];
        if (kaydet)
            PlayerPrefs.SetInt(AktifKey, index);
    }
}
