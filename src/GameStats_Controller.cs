/*
 * Holds the death and gold counts shown on a HUD that survives scene loads. numberOfGold is the
 * committed gold total and currentNumberOfGold is the running count. SaveCheckpointNumberOfGold
 * and ResetNumberOfGoldFromCheckpoint store and restore a checkpoint copy of the running count,
 * ResetGold rewinds it to the committed total, and FinalizeGold commits it.
 */
using UnityEngine;

//Needs to be added to GameStates Prefab
public class GameStats_Controller : MonoBehaviour {

    public int numberOfDeaths;
    public int numberOfGold;

    public int currentNumberOfGold;
    public int currentNumberOfDeaths;

    public int currentCheckpointNumberOfGold;

    public UnityEngine.UI.Text goldText;
    public UnityEngine.UI.Text deathText;
    private UnityEngine.UI.Image goldSprite;
    private UnityEngine.UI.Image deathSprite;

    private static bool created = false;

    void Awake() {
         GameObject[] objectsList = GameObject.FindGameObjectsWithTag("HUD");

         // A newly loaded HUD-tagged object sees the existing persistent one and destroys itself,
         // so only the first HUD survives across scenes.
         if(objectsList.Length > 1) {
             Destroy(this.gameObject);
         }
         else {
             DontDestroyOnLoad(this.gameObject);
         }

    }

    void Start () {
         // These lookups run in Start and overwrite any goldText or deathText set in the
         // inspector.
         goldSprite = GameObject.Find("GoldSprite").GetComponent<UnityEngine.UI.Image>();
         deathSprite = GameObject.Find("DeathSprite").GetComponent<UnityEngine.UI.Image>();
         goldText = GameObject.Find("GoldText").GetComponent<UnityEngine.UI.Text>();
         deathText = GameObject.Find("DeathText").GetComponent<UnityEngine.UI.Text>();
    }

    public enum WaysToDie
	{
		wallSpikes,
		arrow,
		lava,
		anubis
	}

    public void SetStats(int Gold, int Deaths){
        numberOfDeaths = Deaths;
        numberOfGold = Gold;
        currentNumberOfGold = Gold;
        currentNumberOfDeaths = Deaths;
        goldText.text = numberOfGold.ToString();
        deathText.text = numberOfDeaths.ToString();
    }

    public void AddDeath(bool useAchievment) {
        numberOfDeaths += 1;
        deathText.text = numberOfDeaths.ToString();
        // The achievement fires only on the first death and only when the caller asks for it and
        // the achievements script exists.
        if (useAchievment && numberOfDeaths == 1 && Steam_Achievements.script != null) {
            Steam_Achievements.script.UnlockSteamAchievement("First_Death");
        }
    } 

    public void RemoveDeath() {
        numberOfDeaths -= 1;
        deathText.text = numberOfDeaths.ToString();
    }

    public void AddGold() {
        currentNumberOfGold += 1;
        goldText.text = currentNumberOfGold.ToString();
        if(currentNumberOfGold == 1) {
            Steam_Achievements.script.UnlockSteamAchievement("Collect_First_Gold");
        }

        // The 40 matches the totalGoldCount that EndTrailerText writes as the full gold total.
        if(currentNumberOfGold >= 40) {
            Steam_Achievements.script.UnlockSteamAchievement("Collect_All_Gold");
        }
    }

    public void SaveCheckpointNumberOfGold() {
        currentCheckpointNumberOfGold = currentNumberOfGold;
    }

    public void ResetNumberOfGoldFromCheckpoint() {
        currentNumberOfGold = currentCheckpointNumberOfGold;
        goldText.text = currentNumberOfGold.ToString();
        // Going back to the gold checkpoint also takes one death off the counter.
        RemoveDeath();

    }

    public void ResetGold() {
        currentNumberOfGold = numberOfGold;
        goldText.text = currentNumberOfGold.ToString();
    }

    public void FinalizeGold() {
        numberOfGold = currentNumberOfGold;
        // After committing, the checkpoint also starts from the committed total.
        currentCheckpointNumberOfGold = numberOfGold;
    }

}
