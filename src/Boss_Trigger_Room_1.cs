using UnityEngine;

public class Boss_Trigger_Room_1 : MonoBehaviour
{
    public Anubis_Laser_Controller anubis_Laser_Controller;
    public bool setCanLaserTo = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Sets the boss's canLaser to this trigger's configured value. One trigger can start firing
    /// and another stop it.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            anubis_Laser_Controller.canLaser = setCanLaserTo;
        }
    }
}
