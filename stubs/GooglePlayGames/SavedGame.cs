// Stand-in for the Google Play Games saved-game client (GooglePlayGames.BasicApi.SavedGame): saves are
// kept in memory by slot name for the signed-in player; the picker screen is recorded, and the host
// answers it with PlayGamesPlatform.PickSavedGame.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseMostRecentlySaved }
    /// <summary>
    /// This stub has only these two outcomes, while the plugin's enum also has timeout, internal
    /// and bad-input errors.
    /// </summary>
    public enum SavedGameRequestStatus { Success, AuthenticationError }
    public enum SelectUIStatus { SavedGameSelected, UserClosedUI }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    public class SavedGameMetadataUpdate
    {
        public string Description { get; private set; }

        public class Builder
        {
            string description;

            public Builder WithUpdatedDescription(string description)
            {
                this.description = description;
                return this;
            }

            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate { Description = description };
        }
    }

    class SavedGameSlot : ISavedGameMetadata
    {
        public string Filename { get; set; }
        public string Description { get; set; }
        public byte[] Data;
    }

    class SavedGames : ISavedGameClient
    {
        readonly ILocalUser user;
        // player id -> slot name -> save
        readonly Dictionary<string, Dictionary<string, SavedGameSlot>> saves = new Dictionary<string, Dictionary<string, SavedGameSlot>>();
        readonly List<string> shownScreens;
        Action<SelectUIStatus, ISavedGameMetadata> picker;

        public SavedGames(ILocalUser user, List<string> shownScreens)
        {
            this.user = user;
            this.shownScreens = shownScreens;
        }

        Dictionary<string, SavedGameSlot> Slots()
        {
            if (!saves.TryGetValue(user.id, out var slots))
                saves[user.id] = slots = new Dictionary<string, SavedGameSlot>();
            return slots;
        }

        /// <summary>
        /// The data source and conflict strategy are ignored. The slot of that name is opened, or
        /// created with no data and an empty description, with no network or conflict step as in
        /// the plugin.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (!Slots().TryGetValue(filename, out var slot))
                Slots()[filename] = slot = new SavedGameSlot { Filename = filename, Description = string.Empty };
            callback(SavedGameRequestStatus.Success, slot);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            var slot = Slots()[metadata.Filename];
            slot.Data = (byte[])updatedBinaryData.Clone();
            if (updateForMetadata.Description != null)
                slot.Description = updateForMetadata.Description;
            callback(SavedGameRequestStatus.Success, slot);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!user.authenticated)
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            completedCallback(SavedGameRequestStatus.Success, (byte[])Slots()[metadata.Filename].Data?.Clone());
        }

        /// <summary>
        /// The title, the display count and the create and delete flags are ignored. Nothing is
        /// drawn, unlike the plugin's picker: the callback is held until Pick answers it. Without
        /// sign-in it answers UserClosedUI at once.
        /// </summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SelectUIStatus.UserClosedUI, null);
                return;
            }
            shownScreens.Add("saved games");
            picker = callback;
        }

        public void Pick(string filename)
        {
            var callback = picker;
            picker = null;
            if (callback == null)
                return;
            if (filename != null && user.authenticated && Slots().TryGetValue(filename, out var slot))
                callback(SelectUIStatus.SavedGameSelected, slot);
            else
                callback(SelectUIStatus.UserClosedUI, null);
        }
    }
}
