using API;
using Objects;
using Ralleria.Managers;
using System.Collections.Generic;

namespace Ralleria
{
    /// <summary>
    /// Server survey ids that the game names.
    /// </summary>
    public static class SURVEY_SOLUTION
    {
        public const int FUN = 1;
    }

    /// <summary>
    /// Fetches the server's surveys at Start and sends the current user's votes. A vote the server accepts
    /// is added to CurrentUser.VotedSurveys and VotedSurveyChoices.
    /// </summary>
    public class SurveySystem : SingletonBehaviour<SurveySystem>
    {
        public List<Survey> AvailableSurveys = new List<Survey>();

        void Start()
        {
            GetAvailableSurveys();
        }

        public void GetAvailableSurveys()
        {
            Manager.GetAllSurveys().Then(response =>
            {
                if (response.Success)
                {
                    AvailableSurveys = response.Json.ToObject<List<Survey>>();
                }
            });
        }

        public void Vote(int surveyId, int choiceId)
        {
            var user = PlayerManager.Instance.CurrentUser;
            var request = user.IdDict;
            request.Add("kisi_id", user.UserId);
            request.Add("anket_id", surveyId.ToString());
            request.Add("secenek_id", choiceId.ToString());

            Manager.SendVote(request).Then(response =>
            {
                if (response.Success)
                {
                    user.VotedSurveys.Add(surveyId);
                    user.VotedSurveyChoices.Add(choiceId);
                }
            });
        }
    }
}
