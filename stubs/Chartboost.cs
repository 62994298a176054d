// Stand-in for the Chartboost ad SDK (not the ad service): prints what it is asked to show.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        readonly string _name;
        CBLocation(string name) { _name = name; }
        public static readonly CBLocation MainMenu = new CBLocation("Main Menu");
        public override string ToString() { return _name; }
    }

    public static class Chartboost
    {
        public static void showInterstitial(CBLocation location) { Console.WriteLine("[Chartboost] show interstitial at " + location); }
    }
}
