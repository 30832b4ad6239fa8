/*
 * Sets the camera's far clip plane and per-layer cull distances from the stored quality level
 * whenever the object is enabled or Guncelle is called. Each array's four entries belong, in
 * order, to quality levels 0, 2, 4 and 5; any other level goes through the switch with no change.
 */
using UnityEngine;

public class CameraFar : MonoBehaviour
{
    public Camera kamera;
    public UmbraEvolution.PerLayerCulling plc;

    public int[] KaliteUzakliklari = new int[4] { 80, 100, 120, 250 };
    public int[] AracLayeriUzakliklar = new int[4] { 18, 19, 20, 40 };
    public int[] BinaLayeriUzakliklar = new int[4] { 20, 40, 80, 100 };

    private void OnEnable()
    {
        Guncelle();
    }

    public void Guncelle()
    {
        // Without a camera nothing is changed, not even the culling entries.
        if (kamera == null)
        {
            return;
        }
        switch (Database.Instance.QualityLevel)
        {
            case 0:
                kamera.farClipPlane = KaliteUzakliklari[0];
                plc.layerCullInfos[2].cullDistance = AracLayeriUzakliklar[0];
                plc.layerCullInfos[8].cullDistance = BinaLayeriUzakliklar[0];
                break;
            case 2:
                kamera.farClipPlane = KaliteUzakliklari[1];
                plc.layerCullInfos[2].cullDistance = AracLayeriUzakliklar[1];
                plc.layerCullInfos[8].cullDistance = BinaLayeriUzakliklar[1];
                break;
            case 4:
                kamera.farClipPlane = KaliteUzakliklari[2];
                plc.layerCullInfos[2].cullDistance = AracLayeriUzakliklar[2];
                plc.layerCullInfos[8].cullDistance = BinaLayeriUzakliklar[2];
                break;
            case 5:
                kamera.farClipPlane = KaliteUzakliklari[3];
                plc.layerCullInfos[2].cullDistance = AracLayeriUzakliklar[3];
                plc.layerCullInfos[8].cullDistance = BinaLayeriUzakliklar[3];
                break;
        }
        // Layer 0 and the default cull distance follow the far clip plane, so with the default
        // arrays both become 250 at level 5; these two lines run for every level, including
        // unmatched ones.
        plc.layerCullInfos[0].cullDistance = kamera.farClipPlane;
        plc.defaultCullDistance = kamera.farClipPlane;
    }
}
