using UnityEngine;

/// <summary>
/// The switch the player steps on in the boss room: its arrow trap hits the boss once a visit.
/// The child SwitchBoundsCheck clears playerInSwitch when the player leaves.
/// </summary>
public class ArrowTrapSwitch_Controller : MonoBehaviour
{
    public bool playerInSwitch;
    public GameObject arrowTrap;
    public Anubis_Controller_Room_3 anubis_Controller_Room_3;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && !playerInSwitch)
        {
            playerInSwitch = true;
            // The boss answers by destroying the trap, after which the switch does nothing.
            if (arrowTrap != null)
            {
                anubis_Controller_Room_3.TakeDamage(1, arrowTrap);
            }
        }
    }
}
