/*
 * Holds a survey vote's outcome and finds its survey by SurveyId among the surveys SurveySystem
 * currently lists.
 */
using Ralleria;
using UnityEngine;

namespace Objects
{
    public class VoteResult
    {
        public int VoteId;

        public int SurveyId;
        /// <summary>
        /// These start as empty arrays, not null.
        /// </summary>
        public int[] Choices = new int[] { };
        public float[] Percentages = new float[] { };

        public VoteResult(API.Response resp)
        {

        }

        public Survey survey
        {
            get
            {
                return SurveySystem.Instance.AvailableSurveys.Find(s => s.Id == SurveyId);
            }
        }
    }
}
