/*
 * Sets the MeshRenderer's material to high or low by comparing the database quality level with a
 * threshold chosen on enable, and retries every five seconds until the database instance exists.
 */
using UnityEngine;

[SelectionBase]
public class LODMaterial : MonoBehaviour
{
    public bool zeminMi = false;

    [ContextMenuItem("SetMeshRendererMaterial", "SetMeshRendererMaterial")]
    public Material low;

    [ContextMenuItem("SetMeshRendererMaterial", "SetMeshRendererMaterial")]
    public Material high;
    int i_high = 4;

    void OnEnable()
    {
        // A quality level of 4 gets the high material only when zeminMi is false.
        if (zeminMi)
            i_high = 5;
        else
            i_high = 4;

        Check();
    }

    public void Check()
    {
        MeshRenderer mr = GetComponent<MeshRenderer>();

        if (Database.Instance == null)
        {
            // Calls Check again in five seconds and skips the material change this time.
            Invoke("Check", 5);
            return;
        }

        if (Database.Instance.QualityLevel >= i_high)
        {
            mr.material = high;
        }
        else
        {
            mr.material = low;
        }
    }

    void SetMeshRendererMaterial()
    {
        if (GetComponent<MeshRenderer>())
            Check();
    }
}
