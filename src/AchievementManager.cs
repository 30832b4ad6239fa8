using System.Collections.Generic;
using System.Linq;
using Ralleria.Objects;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Holds the achievements and the trackers of the running level. When a level is completed each
/// tracker that counts as completed raises its achievement by IncreaseProgressWhenPassed, and the new
/// progress is reported to the platform.
/// </summary>
public class AchievementManager : SingletonBehaviour<AchievementManager>
{
    public List<Achievement> Achievements = new List<Achievement>();
    public List<AchievementTracker> Trackers = new List<AchievementTracker>();

    void Start()
    {
        // Platformdaki ilerleme giriş yapılınca yüklenir
        if (ServisKontrol.Instance)
            ServisKontrol.Instance.SignIn.AddListener(LoadAchievements);
        if (Social.localUser.authenticated)
            LoadAchievements();
    }

    void LoadAchievements()
    {
        Social.LoadAchievementDescriptions(descriptions =>
            Social.LoadAchievements(achievements =>
            {
                foreach (Achievement a in Achievements)
                {
                    IAchievementDescription desc = descriptions.FirstOrDefault(d => d.id == a.GooglePlayId);
                    if (desc != null)
                        a.Initialize(achievements.FirstOrDefault(ach => ach.id == a.GooglePlayId), desc);
                }
            }));
    }

    public void ShowAchievementsPage()
    {
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// Yeni level: trackerlar sıfırlanıp baştan izlenir
    /// </summary>
    public void OnLevelStarted()
    {
        foreach (AchievementTracker tracker in Trackers.ToList())
        {
            tracker.Reset();
            tracker.IsTracking = true;
            tracker.enabled = true;
        }
    }

    /// <summary>
    /// Izlemesi süren trackerlar kapatılır; tamamlanmış sayılanlar achievementlarını ilerletir
    /// </summary>
    public void OnLevelCompleted()
    {
        foreach (AchievementTracker tracker in Trackers.ToList())
        {
            // An automatic tracker ends on disable, so a failable one that never failed completes.
            tracker.enabled = false;
            Achievement achievement = tracker.LinkedAchievement;
            if (!tracker.IsCompleted || achievement == null || achievement.IsCompleted)
                continue;

            achievement.CurrentValue += (int)tracker.IncreaseProgressWhenPassed;
            Social.ReportProgress(achievement.GooglePlayId, achievement.Percent,
                success => Debug.Log("ACH " + achievement.Name + " " + achievement.CurrentValue + " reported: " + success));
        }
    }

    /// <summary>
    /// Level kaybedildi: bu levelde hiçbir tracker başarılmadı
    /// </summary>
    public void OnLevelFailed()
    {
        foreach (AchievementTracker tracker in Trackers.ToList())
        {
            tracker.Failed();
        }
    }
}
