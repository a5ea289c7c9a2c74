// Stand-in for Steam, not Steam itself: there is no Steam client here. Steam counts as started, and the
// achievements set are kept in a list that the host and the tests read.
using System.Collections.Generic;

public class SteamManager : UnityEngine.MonoBehaviour
{
    public static bool Initialized { get { return true; } }
}

namespace Steamworks
{
    public static class SteamUserStats
    {
        public static readonly List<string> achievements = new List<string>();

        public static bool RequestCurrentStats() { return true; }

        public static bool SetAchievement(string name)
        {
            if (!achievements.Contains(name))
                achievements.Add(name);
            return true;
        }

        public static bool StoreStats() { return true; }
    }

    public static class SteamAPI
    {
        public static void RunCallbacks() { }
    }
}
