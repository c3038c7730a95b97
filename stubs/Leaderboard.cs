// Stand-in for the sign-in and leaderboard service (AppAdvisory.social): it keeps the best score per
// leaderboard and prints each call.
using System;
using System.Collections.Generic;

namespace AppAdvisory.social
{
    public static class LeaderboardManager
    {
        public static Dictionary<string, int> best = new Dictionary<string, int>();

        public static void ReportScore(string leaderboardId, int score)
        {
            if (!best.TryGetValue(leaderboardId, out int old) || score > old) best[leaderboardId] = score;
            Console.WriteLine("leaderboard: " + leaderboardId + " reported " + score + ", best " + best[leaderboardId]);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("leaderboard: shown");
        }
    }
}
