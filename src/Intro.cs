/*
 * Plays the intro video once per session, then raises IntroFinished and destroys its object; the
 * static flag makes later Starts finish at once.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Events;

public class Intro : SingletonBehaviour<Intro>
{
    public static bool AlreadyWatched = false;
    public VideoPlayer videoPlayer;
    public UnityEvent IntroFinished;
    public float WaitAfterFinished = 3f;
    public void Start()
    {
        if (!AlreadyWatched)
        {
            videoPlayer.Play();
            // A 10 s clip with the default 3 s wait finishes after 13 s.
            Invoke("Bitti", (float)videoPlayer.clip.length+ WaitAfterFinished);
        }
        else Bitti();
    }
    void Bitti()
    {
        AlreadyWatched = true;
        IntroFinished.Invoke();
        Destroy(gameObject);
    }
}
