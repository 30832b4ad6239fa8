/*
 * Plays the attached AudioSource while the horn button is held down and stops it when the button
 * is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Korna tusu script'i
/// </summary>
public class Korna : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {


    private AudioSource ses;

    public void OnPointerDown(PointerEventData eventData)
    {
        ses.Play();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ses.Stop();
    }

    public void Start()
    {
        ses = GetComponent<AudioSource>();
    }
}
