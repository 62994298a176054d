using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// The game's Facebook calls: login (keeping the user's id), logout and the app's score list.
/// </summary>
public static class TelletixFacebook
{
    public static void Login(Action<bool> onResult)
    {
        FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, result =>
        {
            bool loggedIn = FB.IsLoggedIn && string.IsNullOrEmpty(result.Error);
            if (loggedIn)
            {
                EncryptedPlayerPrefs.SetString(GameConstants.FACEBOOK_ID, result.AccessToken.UserId);
            }
            onResult(loggedIn);
        });
    }

    public static void Logout()
    {
        FB.LogOut();
    }

    public static void QueryScores(FacebookDelegate<IGraphResult> callback)
    {
        FB.API("/app/scores", HttpMethod.GET, callback);
    }
}
