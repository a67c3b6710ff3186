// Stand-in for the Steam client (Steamworks): the achievements of this run kept in memory, and the
// SteamManager component that tells whether Steam is there. Not the Steam client.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly HashSet<string> unlocked = new HashSet<string>();

        /// <summary>Stand-in only: how often StoreStats was called.</summary>
        public static int storeCount;

        public static bool SetAchievement(string name)
        {
            unlocked.Add(name);
            return true;
        }

        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = unlocked.Contains(name);
            return true;
        }

        public static bool StoreStats()
        {
            storeCount++;
            return true;
        }

        public static bool ResetAllStats(bool achievementsToo)
        {
            if (achievementsToo)
            {
                unlocked.Clear();
            }
            return true;
        }
    }
}

/// <summary>Steam is enabled while this component is there.</summary>
public class SteamManager : MonoBehaviour
{
    public bool SteamEnabled => this;
}
