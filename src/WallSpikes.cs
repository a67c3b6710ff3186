/*
 * Kills the player with Player_Controller.Kill(true) when an object tagged Player enters this 2D
 * trigger.
 */
using UnityEngine;

public class WallSpikes : MonoBehaviour
{
    private Player_Controller playerController;

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player")
        {
            playerController = other.GetComponent<Player_Controller>();
            playerController.Kill(true);
        }
    }
}
