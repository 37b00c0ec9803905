// Stand-in for Google Play Games (GooglePlayGames, .BasicApi, .BasicApi.SavedGame) and Unity's Social API.
// Sign-in succeeds unless a test refuses it; saved games are kept in files beside the PlayerPrefs file;
// reported scores and achievements are kept; the service's screens are only logged.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Null until PlayGamesPlatform.Activate sets it, so these calls throw before then; Unity's
        /// Social.Active falls back to a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer { internal static class Empty { } }

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

    public class PlayGamesClientConfiguration
    {
        public bool savedGames { get; private set; }
        public class Builder
        {
            bool saved;
            public Builder EnableSavedGames() { saved = true; return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { savedGames = saved }; }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }
        public class Builder
        {
            string description; TimeSpan? played;
            public Builder WithUpdatedDescription(string d) { description = d; return this; }
            public Builder WithUpdatedPlayedTime(TimeSpan t) { played = t; return this; }
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { UpdatedDescription = description, UpdatedPlayedTime = played }; }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser, ISavedGameClient
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static bool DebugLogEnabled { get; set; }
        public PlayGamesClientConfiguration configuration { get; private set; }

        bool signedIn, refuse;
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public readonly List<string> screens = new List<string>();

        public static void InitializeInstance(PlayGamesClientConfiguration config) { Instance.configuration = config; }
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

        // Only a test's own call refuses the sign-in; it also signs out.
        public void RefuseSignInForTest(bool refuse) { this.refuse = refuse; if (refuse) signedIn = false; }
        // Signed out, with nothing reported: for a new test.
        public void ResetForTest() { signedIn = refuse = false; scores.Clear(); achievements.Clear(); screens.Clear(); }

        public ILocalUser localUser => this;
        public bool authenticated => signedIn;
        /// <summary>
        /// Signs in at once and calls back before returning, with no sign-in screen; the real
        /// client does this asynchronously.
        /// </summary>
        public void Authenticate(Action<bool> callback) { signedIn = !refuse; callback(signedIn); }

        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            if (signedIn) achievements[id] = progress;
            callback(signedIn);
        }
        /// <summary>
        /// Keeps the last score given for any board id, even a lower one, while a Google Play
        /// leaderboard keeps the player's best.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn) scores[board] = score;
            callback(signedIn);
        }
        public void ShowAchievementsUI() { Show("achievements"); }
        public void ShowLeaderboardUI() { Show("leaderboards"); }
        public void ShowLeaderboardUI(string id) { Show("leaderboard " + id); }
        void Show(string screen) { screens.Add(screen); Debug.Log("Google Play screen: " + screen); }

        public ISavedGameClient SavedGame => this;

        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public string Description { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
        }
        static string SavePath(string name, string ext) { return Path.Combine(PlayerPrefs.Folder, "savedgames", name + ext); }

        /// <summary>
        /// Ignores source and strategy and never reports a conflict; the data lives in local files
        /// beside the PlayerPrefs file, not on the service.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy strategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!signedIn) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            var meta = new Metadata { Filename = filename, Description = "(null)" };
            string m = SavePath(filename, ".meta");
            if (File.Exists(m))
            {
                string[] lines = File.ReadAllLines(m);
                meta.Description = lines[0];
                meta.TotalTimePlayed = TimeSpan.FromTicks(long.Parse(lines[1]));
            }
            callback(SavedGameRequestStatus.Success, meta);
        }
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!signedIn) { callback(SavedGameRequestStatus.AuthenticationError, metadata); return; }
            var meta = new Metadata
            {
                Filename = metadata.Filename,
                Description = update.UpdatedDescription ?? metadata.Description,
                TotalTimePlayed = update.UpdatedPlayedTime ?? metadata.TotalTimePlayed
            };
            Directory.CreateDirectory(Path.GetDirectoryName(SavePath(meta.Filename, "")));
            File.WriteAllBytes(SavePath(meta.Filename, ".bin"), data);
            File.WriteAllLines(SavePath(meta.Filename, ".meta"), new[] { meta.Description, meta.TotalTimePlayed.Ticks.ToString() });
            callback(SavedGameRequestStatus.Success, meta);
        }
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
        {
            string b = SavePath(metadata.Filename, ".bin");
            if (!signedIn) callback(SavedGameRequestStatus.AuthenticationError, null);
            else callback(SavedGameRequestStatus.Success, File.Exists(b) ? File.ReadAllBytes(b) : new byte[0]);
        }
    }
}
