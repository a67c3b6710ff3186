using UnityEngine;

public class Anubis_Destroy_Character_Controller : MonoBehaviour
{
    Player_Stats playerStats;

    /// <summary>
    /// OnTriggerEnter2D is called when another collider enters the trigger
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        // Every entry by a Player-tagged collider subtracts 100 at once.
        if (other.tag == "Player")
        {
            playerStats = other.GetComponent<Player_Stats>();
            playerStats.Updatehealth(-100);
        }
    }
}
