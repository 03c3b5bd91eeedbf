// Stand-in for the Google Play Games plug-in: sign-in and leaderboards. Authenticate signs the local
// user in and calls back true; ShowLeaderboardUI writes one line naming the leaderboard. Nothing
// leaves the machine.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
        }

        readonly LocalUser user = new LocalUser();

        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
        public static bool DebugLogEnabled { get; set; }
        public ILocalUser localUser => user;

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() => Instance;

        public void Authenticate(Action<bool> callback)
        {
            user.authenticated = true;
            callback(true);
        }

        public void ShowLeaderboardUI(string leaderboardId) => Console.WriteLine("Leaderboard shown: " + leaderboardId);
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>Only so that the namespace which LoginPlayGames names exists; saved games are not used.</summary>
    public interface ISavedGameClient { }
}
