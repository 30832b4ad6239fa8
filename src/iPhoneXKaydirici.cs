/*
 * On Awake, moves kaydirilacak to the anchored position hedef only when iphoneXMi is set.
 */
using UnityEngine;

public class iPhoneXKaydirici : MonoBehaviour
{
    public bool iphoneXMi;

    public RectTransform kaydirilacak;

    public Vector2 hedef;

    void Awake()
    {
        if (iphoneXMi)
        {
            kaydirilacak.anchoredPosition = hedef;
        }
    }
}
