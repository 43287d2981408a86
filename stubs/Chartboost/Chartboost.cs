// Stand-in for the Chartboost SDK (not Chartboost's code): plain ads that log what they are asked.
using UnityEngine;

namespace ChartboostSDK {

    public class CBLocation {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
        public override string ToString() { return name; }
    }

    public static class Chartboost {
        public static void showInterstitial(CBLocation location) { Debug.Log("[Chartboost] interstitial at " + location); }
        public static void showMoreApps(CBLocation location) { Debug.Log("[Chartboost] more apps at " + location); }
    }
}
