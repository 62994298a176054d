// Stand-in for the Google Play Games sign-in (not the service): prints what it is asked.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public void SignOut() { Console.WriteLine("[PlayGames] sign out"); }
    }
}
