/*
 * Fires horizontal lasers at the player while the player is inside this object's trigger collider.
 * The trigger callbacks set or clear the lock and target. While locked, Update counts tempTime
 * down each frame. At zero it spawns a copy of laserObject moving left or right toward the player,
 * then resets the countdown to reloadTime.
 */
using UnityEngine;

public class Enemy_Laser_Controller : MonoBehaviour
{
    #region Laser variables
    public GameObject laserObject;
    private Transform laserStartingPosition;
    private GameObject tempLaserObject;
    private bool targetLockedOn = false;
    private Transform targetTransform;
    public float reloadTime = 3; 
    private float tempTime;
    private Laser_Controller laserController;
    private float laserSpeed;


    private void Awake()
    {
        laserStartingPosition = gameObject.transform;
    }


    #endregion

    // Start is called before the first frame update
    void Start()
    {
        // Read once from the prefab, so speed changes made to it later are not seen.
        laserSpeed = laserObject.GetComponent<Laser_Controller>().laserSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        // Drops the lock if the target object was destroyed while locked.
        if(targetTransform == null)
        {
            targetLockedOn = false;
        }
        if (targetLockedOn)
        {
            // tempTime starts at 0, so the first shot comes on the first locked frame. With
            // reloadTime 3, later shots follow about 3 seconds apart.
            if (tempTime <= 0)
            {
                tempTime = reloadTime;

                tempLaserObject = Instantiate(laserObject, laserStartingPosition);

                laserController = tempLaserObject.GetComponent<Laser_Controller>();
                // The laser is credited to this object's parent, not to this object.
                laserController.parentObject = transform.parent.gameObject;

                tempLaserObject.transform.SetParent(transform.parent);
                if(targetTransform.position.x >= gameObject.transform.position.x)
                {
                    tempLaserObject.GetComponent<Rigidbody2D>().velocity = new Vector2(laserSpeed, 0);
                }
                else
                {
                    tempLaserObject.GetComponent<Rigidbody2D>().velocity = new Vector2(laserSpeed * -1, 0);
                }
                
            }
            else
            {
                tempTime = tempTime - Time.deltaTime;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            targetLockedOn = true;
            targetTransform = other.gameObject.transform;
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Restores the lock if it was lost while the player stayed inside.
            if (!targetLockedOn)
            {
                targetLockedOn = true;
                targetTransform = other.gameObject.transform;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            targetLockedOn = false;
            targetTransform = null;
        }
    }
}
