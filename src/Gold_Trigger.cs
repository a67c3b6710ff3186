/*
 * Opens the linked shrine when an object named "Player" enters this trigger.
 */
using UnityEngine;

public class Gold_Trigger : MonoBehaviour
{
    public AnubisShrine_Controller anubisShrine_Controller;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.name == "Player")
        {
            anubisShrine_Controller.OpenShrine();
        }
    }
}
