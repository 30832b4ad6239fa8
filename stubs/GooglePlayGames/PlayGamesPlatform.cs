// Stand-in for Google Play Games Services (GooglePlayGames.PlayGamesPlatform): signs in only the
// player the host names, keeps the game's achievements and saved games in memory and records the
// leaderboard and achievement screens it is asked to show instead of drawing them.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>The only player that sign-in accepts; none by default, so sign-in is refused.</summary>
        public static PlayGamesPlayer HostPlayer;

        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        /// <summary>A fresh platform for a fresh world: no player named or signed in, no saves, achievements or screens.</summary>
        public static void Reset()
        {
            instance = null;
            HostPlayer = null;
        }

        public static void Activate() => Social.Active = Instance;

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly SavedGames savedGames;

        /// <summary>Achievements set up for the game on the platform (the host adds them).</summary>
        public readonly List<PlayGamesAchievement> Achievements = new List<PlayGamesAchievement>();

        /// <summary>Screens shown so far: "leaderboard", "leaderboard:ID", "achievements", "saved games".</summary>
        public readonly List<string> ShownScreens = new List<string>();

        PlayGamesPlatform()
        {
            savedGames = new SavedGames(user, ShownScreens);
        }

        public ILocalUser localUser => user;
        public ISavedGameClient SavedGame => savedGames;

        public string GetUserId() => user.Player?.Id;
        public string GetUserDisplayName() => user.Player?.Name;
        public string GetUserEmail() => user.Player?.Email;

        public void ShowLeaderboardUI() => Show("leaderboard");
        public void ShowLeaderboardUI(string leaderboardId) => Show("leaderboard:" + leaderboardId);
        public void ShowAchievementsUI() => Show("achievements");

        void Show(string screen)
        {
            if (!user.authenticated)
            {
                Debug.Log("[PlayGames] " + screen + " refused: not signed in");
                return;
            }
            ShownScreens.Add(screen);
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            PlayGamesAchievement ach = Achievements.FirstOrDefault(a => a.id == achievementId);
            if (!user.authenticated || ach == null)
            {
                callback?.Invoke(false);
                return;
            }
            ach.percentCompleted = Math.Min(100, Math.Max(ach.percentCompleted, progress));
            callback?.Invoke(true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(user.authenticated ? Achievements.ToArray<IAchievement>() : new IAchievement[0]);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            callback(user.authenticated ? Achievements.ToArray<IAchievementDescription>() : new IAchievementDescription[0]);
        }

        /// <summary>
        /// Answers the open saved-game picker as the player would: picks the save of that name, or
        /// closes the picker when the name is null or unknown.
        /// </summary>
        public void PickSavedGame(string filename) => savedGames.Pick(filename);
    }

    /// <summary>A Google account the host lets sign in.</summary>
    public class PlayGamesPlayer
    {
        public string Id, Name, Email;

        public PlayGamesPlayer(string id, string name, string email)
        {
            Id = id;
            Name = name;
            Email = email;
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        internal PlayGamesPlayer Player;

        public bool authenticated => Player != null;
        public string id => Player?.Id;
        public string userName => Player?.Name;

        public void Authenticate(Action<bool> callback)
        {
            Player = PlayGamesPlatform.HostPlayer;
            if (Player == null)
                Debug.Log("[PlayGames] sign-in refused: no player");
            callback(Player != null);
        }
    }

    /// <summary>An achievement of the game on the platform with the player's progress in it.</summary>
    public class PlayGamesAchievement : IAchievement, IAchievementDescription
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public string title { get; set; }
        public string unachievedDescription { get; set; }
        public Texture2D image { get; set; }
    }
}
