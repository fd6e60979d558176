// Stand-in for the Play Games plug-in: the local user always signs in, reported scores are kept in
// memory per leaderboard id, and a leaderboard "shown" prints its scores.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        static PlayGamesPlatform s_Instance;
        readonly Dictionary<string, List<long>> m_Scores = new Dictionary<string, List<long>>();

        // Makes Play Games the Social.Active platform.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = s_Instance = s_Instance ?? new PlayGamesPlatform();
            return s_Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback) { callback(true); }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!m_Scores.ContainsKey(board))
                m_Scores[board] = new List<long>();
            m_Scores[board].Add(score);
            callback(true);
        }

        public void ShowLeaderboardUI(string board)
        {
            List<long> scores;
            m_Scores.TryGetValue(board, out scores);
            Console.WriteLine("Leaderboard " + board + ": " + string.Join(", ", scores ?? new List<long>()));
        }
    }
}

// Result.cs imports these namespaces; the game calls nothing in them.
namespace GooglePlayGames.BasicApi { class Placeholder { } }
namespace GooglePlayGames.BasicApi.Multiplayer { class Placeholder { } }
namespace GooglePlayGames.OurUtils { class Placeholder { } }
namespace Com.Google.Android.Gms.Common.Api { public class Status { } }
