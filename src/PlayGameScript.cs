/*
 * Opens the leaderboard and achievement screens; the leaderboard call casts Social.Active to
 * PlayGamesPlatform, so that platform must be active.
 */
using UnityEngine;
using UnityEngine.Networking.Match;
using GooglePlayGames;

public class PlayGameScript : MonoBehaviour
{
    bool ReadToLogin;

    void Start()
    {

    }

    public void ShowLeaderBoard()
    {
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }

    public void ShowAchievements()
    {
        Social.Active.ShowAchievementsUI();
    }
}
