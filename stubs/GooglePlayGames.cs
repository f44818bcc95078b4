// Stand-in for the Play Games sign-in and leaderboard service, which is not on this machine: the
// local user signs in at once, reported scores are kept in memory per board, and the leaderboard
// UI prints that board.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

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

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            /// <summary>
            /// Sign-in succeeds at once every time in this stub. The real Play Games sign-in can
            /// fail or wait for the user and then pass false.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }
        public static PlayGamesPlatform Instance { get; private set; }
        public static bool DebugLogEnabled;
        public Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();
        public ILocalUser localUser { get; } = new LocalUser();
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance ??= new PlayGamesPlatform();
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.ContainsKey(board)) boards[board] = new List<long>();
            boards[board].Add(score);
            Console.WriteLine("leaderboard " + board + " gets " + score);
            callback(true);
        }
        public void ShowLeaderboardUI(string board)
        {
            var scores = boards.ContainsKey(board) ? boards[board].OrderByDescending(s => s) : Enumerable.Empty<long>();
            Console.WriteLine("leaderboard " + board + ": " + (scores.Any() ? string.Join(", ", scores) : "no scores"));
        }
    }
}
