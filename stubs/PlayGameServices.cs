// Stand-in for Play Games (Prime31.PlayGameServices) and the game's services configuration (GSConfig): keeps each board's best score.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class PlayGameServices
    {
        public static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static void submitScore(string leaderboardId, long score, string scoreTag)
        {
            // Scores stay only in this process's memory; the real service submits them to Play
            // Games.
            if (!bestScores.TryGetValue(leaderboardId, out var best) || score > best) bestScores[leaderboardId] = score;
        }
    }
}

public static class GSConfig
{
    public const string LeaderBoardID = "leaderboard_best_score";

    public static void ShowLeaderBoard()
    {
        Prime31.PlayGameServices.bestScores.TryGetValue(LeaderBoardID, out var best);
        Debug.Log("leaderboard " + LeaderBoardID + ": " + best);
    }

    public static void ShowAchievements() => Debug.Log("achievements shown");
    public static void CheckAchievments() => Debug.Log("achievements checked");
}
