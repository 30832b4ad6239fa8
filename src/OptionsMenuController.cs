/*
 * Switches between option sub-panels in pairs, stores the quality level in Database, pauses and
 * resumes by setting the time scale, and toggles global audio. The listener volume serves as the
 * mute state.
 */
using UnityEngine;

public class OptionsMenuController : MonoBehaviour
{
    public GameObject graphics;
    public GameObject languages;
    public GameObject general;
    public GameObject driving;
    // ses butonu
    public GameObject ses;

    /// <summary>
    /// Graphics and languages form one exclusive pair, and general and driving form the other; each
    /// method leaves the other pair untouched.
    /// </summary>
    public void OpenGraphics()
    {
        this.graphics.SetActive(true);
        this.languages.SetActive(false);
    }

    public void OpenLanguages()
    {
        this.graphics.SetActive(false);
        this.languages.SetActive(true);
    }

    public void OpenGeneral()
    {
        this.driving.SetActive(false);
        this.general.SetActive(true);
    }

    public void OpenDriving()
    {
        this.driving.SetActive(true);
        this.general.SetActive(false);
    }

    public void SetQuality(int index)
    {
        Database.Instance.QualityLevel = index;
    }

    public void Pause()
    {
        // A time scale of 0 stops scaled time until Resume sets it back to 1.
        Time.timeScale = 0;
    }

    public void Resume()
    {
        Time.timeScale = 1;
    }

    public void ToogleMute()
    {
        // A volume of 0 counts as muted. Unmuting shows the child named "open" and hides the other
        // children; muting does the reverse.
        if (AudioListener.volume == 0)
        {
            foreach (Transform child_tr in ses.transform)
            {
                if (child_tr.gameObject.name == "open")
                {
                    child_tr.gameObject.SetActive(true);
                } else
                {
                    child_tr.gameObject.SetActive(false);
                }
            }
            AudioListener.volume = 1;
        } else
        {
            foreach (Transform child_tr in ses.transform)
            {
                if (child_tr.gameObject.name == "open")
                {
                    child_tr.gameObject.SetActive(false);
                }
                else
                {
                    child_tr.gameObject.SetActive(true);
                }
            }
            AudioListener.volume = 0;
        }
    }
}
