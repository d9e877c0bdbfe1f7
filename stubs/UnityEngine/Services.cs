// Stand-in for Unity's Social API and Unity Ads (not Unity's code): a local leaderboard and
// achievements, and rewarded videos that are always ready and always finish.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public string id => "local";
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public int rank { get; set; }
        }

        static Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        public static ILocalUser localUser { get; private set; } = new LocalUser();
        public static List<string> achievements = new List<string>();

        public static void Reset() { boards.Clear(); achievements.Clear(); localUser = new LocalUser(); }

        /// <summary>Keeps the best score of each user on each board.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.TryGetValue(board, out var scores)) boards[board] = scores = new Dictionary<string, long>();
            if (!scores.TryGetValue(localUser.id, out var best) || score > best) scores[localUser.id] = score;
            callback(true);
        }

        /// <summary>The board's scores, best first, with their ranks.</summary>
        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            boards.TryGetValue(board, out var scores);
            int rank = 0;
            callback((scores ?? new Dictionary<string, long>()).OrderByDescending(s => s.Value)
                .Select(s => (IScore)new Score { userID = s.Key, value = s.Value, rank = ++rank }).ToArray());
        }

        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            achievements.Add(id);
            Console.WriteLine($"[achievement] {id} {progress}%");
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("[leaderboard]");
            foreach (var board in boards)
                LoadScores(board.Key, scores => { foreach (var s in scores) Console.WriteLine($"  {board.Key} #{s.rank} {s.userID} {s.value}"); });
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        /// <summary>
        /// Always true here; in Unity Ads it is false until an ad has loaded.
        /// </summary>
        public static bool IsReady() => true;
        public static void Show(ShowOptions options)
        {
            Console.WriteLine("[ad] rewarded video shown");
            // The Finished result is reported at once inside Show, unlike Unity Ads, which calls
            // back only when the video closes.
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
