using UnityEngine;

/// <summary>
/// A laser of the player, an enemy turret or the boss. The shooter sets its velocity and
/// parentObject; it is destroyed on what it hits.
/// </summary>
public class Laser_Controller : MonoBehaviour
{
    public float laserSpeed = 10f;
    public bool hurtTrap;           // Aimed at a trap, which it destroys
    public GameObject parentObject; // The shooter, which the laser passes
    public GameObject target;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == parentObject)
        {
            return;
        }

        if (hurtTrap && other.gameObject == target)
        {
            Destroy(target);
        }
        else if (other.tag == "Player")
        {
            other.GetComponent<Player_Controller>().Kill(true);
        }
        else if (other.GetComponent<Enemy_Stats>() != null)
        {
            other.GetComponent<Enemy_Stats>().UpdateHealth(-1);
        }
        else if (other.isTrigger)
        {
            // Other lasers and detection ranges are passed through.
            return;
        }
        Destroy(gameObject);
    }
}
