/*
 * On enable, shows the rounded vote percentage of the choice matching ChoiceId and decides whether
 * the vote button can be pressed, which needs a network sign-in and no earlier vote in SurveyId;
 * OyVer sends the vote for SurveyId and ChoiceId to the survey system.
 */
using Ralleria;
using Ralleria.Managers;
using UnityEngine;
using UnityEngine.UI;

public class AracOylama : MonoBehaviour
{
    public int SurveyId;
    public int ChoiceId;
    public Text yuzdelikText;
    public GameObject OyVerildiPanel;
    public Button OyVerButon;

    public void OnEnable()
    {
        bool bulundu = false;
        // The flag lets the outer loop stop at the first matching choice; if no choice matches,
        // the text keeps its old value.
        foreach (var survey in SurveySystem.Instance.AvailableSurveys)
        {
            foreach (var item in survey.Choices)
            {
                if (item.Id == ChoiceId)
                {
                    yuzdelikText.text = Mathf.RoundToInt(item.Percent) + "%";
                    bulundu = true;
                    break;
                }
            }
            if (bulundu)
            {
                break;
            }
        }

        if (!ServisKontrol.SignedInAnyNetwork)
        {
            OyVerButon.interactable = false;
        }
        else
        {

            OyVerButon.interactable = !PlayerManager.Instance.CurrentUser.VotedSurveys.Contains(SurveyId);
        }

        // The panel is only switched on here, never off.
        if (PlayerManager.Instance.CurrentUser.VotedSurveyChoices.Contains(ChoiceId))
        {
            OyVerildiPanel.SetActive(true);
        }
    }

    public void OyVer()
    {
        SurveySystem.Instance.Vote(SurveyId, ChoiceId);
    }
}
