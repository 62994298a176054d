using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Posts scores to Facebook (when logged in) and to the platform's leaderboard, and opens it.
/// </summary>
public class LeaderboardsManager : MonoBehaviour
{
    void Start()
    {
        Social.localUser.Authenticate(success => { });
    }

    public void PostScoreWithLeaderboardId(int score, string leaderboardId, FacebookDelegate<IGraphResult> callback)
    {
        if (FB.IsLoggedIn)
        {
            var formData = new Dictionary<string, string> { { "score", score.ToString() } };
            FB.API("/me/scores", HttpMethod.POST, callback, formData);
        }
        Social.ReportScore(score, leaderboardId, success => { });
    }

    public void ShowLeaderboards()
    {
        Social.ShowLeaderboardUI();
    }
}
