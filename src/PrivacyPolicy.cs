/*
 * Shows a privacy policy page until the player accepts it, storing acceptance in PlayerPrefs so
 * later launches hide the page in Awake; cancelling quits the app.
 */
using UnityEngine;

public class PrivacyPolicy : MonoBehaviour
{
    public GameObject PolicyPageObject;
    public string PolicyUrl = "https://pages.studio.example/privacy-policy.php";

    void Awake()
    {
        // A missing key reads as 0, so on first launch the page stays visible.
        if (PlayerPrefs.GetInt("PrivacyPolicyAccepted", 0) == 1)
        {
            PolicyPageObject.gameObject.SetActive(false);
        }
    }

    public void Accept()
    {
        PlayerPrefs.SetInt("PrivacyPolicyAccepted", 1);
        PolicyPageObject.gameObject.SetActive(false);
    }

    public void Cancel()
    {
        Application.Quit();
    }

    public void PolicyLink()
    {
        Application.OpenURL(PolicyUrl);
    }
}
