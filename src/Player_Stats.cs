/*
 * Holds the player's health and ability flags. Start grants air jumping when the HUD object's save
 * data has usingSecret set. Updatehealth clamps health to 0..maxHealth and asks Player_Controller
 * to kill the player at zero.
 */
using UnityEngine;

public class Player_Stats : MonoBehaviour
{
    #region Health and Movement Values
    public int health;
    public int maxHealth;
    public int movementSpeed;
    public int jumpForce;
    public bool canAirJump;
    public bool canInfiniteJump;
    public bool isDead; //Determines if the player is already dead, only use from the Player Controller. Used mainly for some NPC player collisions
    #endregion

    #region References
    Player_Controller myPlayerController;
    SaveLoad_Controller saveLoad_Controller;
    #endregion

    public float respawnTime = 3;

    private void Start()
    {
        myPlayerController = GetComponent<Player_Controller>();
        saveLoad_Controller = GameObject.Find("HUD").GetComponent<SaveLoad_Controller>();

        if (saveLoad_Controller)
        {
            if (saveLoad_Controller.gameData.usingSecret)
            {
                canAirJump = true;
            }
        }
    }

    public void Updatehealth(int changeAmount)
    {
        health = health + changeAmount;
        if (health <= 0)
        {
            health = 0;
            // Kill does nothing if the player is already dead, so further hits at zero count no
            // extra death.
            myPlayerController.Kill(true);
        }
        else if (health > maxHealth)
        {
            health = maxHealth;
        }
    }
}
