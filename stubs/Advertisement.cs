// Stand-in for the Unity Ads service, with no ad network: a placement is ready whenever no ad is playing,
// and an ad plays until the player (example/) closes it.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static string showing; // the placement playing, or null

        public static bool isShowing => showing != null;

        public static bool IsReady(string placementId) => !isShowing;

        public static void Show(string placementId)
        {
            System.Console.WriteLine("ad playing: " + placementId);
            showing = placementId;
        }
    }
}
