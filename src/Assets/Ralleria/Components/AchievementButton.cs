/*
 * UI hook that opens the achievements page through the AchievementManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

namespace  Assets.Ralleria.Components {
    public class AchievementButton : MonoBehaviour {
        public void OpenAchievements() {
            AchievementManager.Instance.ShowAchievementsPage();
        }
    }
}
