/*
 * Clears the parent ArrowTrapSwitch_Controller's playerInSwitch flag when an object tagged Player
 * leaves this object's 2D trigger.
 */
using UnityEngine;

public class SwitchBoundsCheck : MonoBehaviour
{
    private ArrowTrapSwitch_Controller arrowTrapSwitch_Controller;

    private void Awake() {
        arrowTrapSwitch_Controller = GetComponentInParent<ArrowTrapSwitch_Controller>();
    }
    
    private void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Player")
        {
            arrowTrapSwitch_Controller.playerInSwitch = false;
        }
    }
}
