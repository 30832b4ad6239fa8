/*
 * Starts a timer when the object wakes. After the intro clip's length it plays the menu audio
 * unless muted, then swaps the intro canvas for the menu canvas.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

/// <summary>
/// Video oynatma
/// </summary>
public class LokalVideo : MonoBehaviour
{
    public AudioSource[] MenuSesi;
    private VideoPlayer videoPlayer;
    public GameObject MenuCanvas;
    public GameObject IntroCanvas;

    // Use this for initialization
    void Awake()
    {

        videoPlayer = gameObject.GetComponent<VideoPlayer>();

        // Bitti is scheduled by clip length, not by a playback-end event, so it runs that many
        // seconds after Awake.
        Invoke("Bitti", (float)videoPlayer.clip.length);
    }
    private void Bitti()
    {



        Database data = Database.Instance;
        // Both mute flags must be false; only the first two menu audio sources are started.
        if (!data.MuteMusic && !data.Mute)
        {
            MenuSesi[0].Play();
            MenuSesi[1].Play();
        }
        Debug.Log("Video Bitti");
        MenuCanvas.SetActive(true);
        IntroCanvas.SetActive(false);
        this.gameObject.SetActive(false);

    }



}
