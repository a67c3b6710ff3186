using UnityEngine;
using Steamworks;

public class Steam_Achievements : MonoBehaviour
{
    bool isUnlocked;
    SteamManager steamManager;
    private void Awake()
    {
        // The instance that ran Awake last is the one reached through script.
        script = this;
        // Needs a SteamManager on the same GameObject. Without one, every public method throws at
        // the SteamEnabled check.
        steamManager = gameObject.GetComponent<SteamManager>();
    }

    public static Steam_Achievements script;

    /// <summary>
    /// Reads the unlock state into the shared isUnlocked field first, so an unlocked achievement is
    /// not set and stored again.
    /// </summary>
    public void UnlockSteamAchievement(string AchievmentID)
    {
        if (!steamManager.SteamEnabled)
        {
            return;
        }
        //First check if the achievement is locked
        TestSteamAchievements(AchievmentID);

        //If it is locked then continue with the unlocking of the achievement
        if (!isUnlocked)
        {
            //The achievement ID refers to the achievement you want to unlock
            SteamUserStats.SetAchievement(AchievmentID);
            //then stores the stats in steam
            SteamUserStats.StoreStats();
        }
    }
    //Reads whether the given achievement is already unlocked
    public void TestSteamAchievements(string AchievmentID)
    {
        if (!steamManager.SteamEnabled)
        {
            return;
        }
        SteamUserStats.GetAchievement(AchievmentID, out isUnlocked);
    }

    [ContextMenu("Reset Achievments")]
    public void DEBUG_ResetAchievements()
    {
        if (!steamManager.SteamEnabled)
        {
            return;
        }
        // Passing true also relocks achievements. StoreStats sends the reset to Steam.
        SteamUserStats.ResetAllStats(true); //Stat = 0, and acheivements = locked
        SteamUserStats.StoreStats();
    }
    [ContextMenu("Log Achievments")]
    public void DEBUG_LogAchievements()
    {
        if (!steamManager.SteamEnabled)
        {
            return;
        }
        bool unlocked;
        SteamUserStats.GetAchievement("First_Death", out unlocked);
        Debug.Log("First_Death: " + unlocked);
    }
}
