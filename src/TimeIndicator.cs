/*
 * Once per second, starting after one second, writes the remaining level time as minutes and
 * zero-padded seconds, and permanently hides itself once no time remains.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeIndicator : MonoBehaviour
{
    public Text text;
    StartPointScript sp;

    void Start()
    {
        InvokeRepeating("ShowTime", 1f, 1f);
    }

    private void ShowTime()
    {
        if (sp == null)
        {
            sp = FindObjectOfType<StartPointScript>();
        }
        if (!sp) return;
        float remaining = sp.getRemainingTime();
        if (remaining <= 0)
        {
            CancelInvoke();
            gameObject.SetActive(false);
        }
        else if ((int) remaining % 60 < 10)
        {
            // E.g. 125.7 s truncates to 125, shown as "2:05".
            text.text = (int)remaining / 60 + ":0" + (int)remaining % 60;
        }
        else
        {
            text.text = (int)remaining / 60 + ":" + (int)remaining % 60;
        }
    }
}
