/*
 * Runs the boss's ranged attack. Update keeps the object turned toward a target transform, and a
 * self-restarting coroutine fires a volley every shootingInterval seconds while canLaser is true.
 * FireLaser spawns copies of laserObject in the pattern chosen by currentLaserStyle. It gives each
 * copy its owner, target and trap flag, and sets its velocity from the boss's facing.
 * FireLaserAtTarget breaks the cycle to aim one volley at another object, then hands aim back to
 * the player, and Anubis_Sprite_Controller swaps shootingPosition as the boss flips.
 */
using System.Collections;
using UnityEngine;

public class Anubis_Laser_Controller : MonoBehaviour
{

    #region Transform and player references
    public Transform playerTransform;
    public Transform shootingPosition;
    private Transform laserTargetTransform;
    #endregion

    #region Laser
    private Vector3 tempScale;
    public GameObject laserObject;
    private GameObject tempLaserObject;
    public float laserSpeed = 10f;
    private Laser_Controller laser_Controller;
    public float shootingInterval;
    public bool canLaser = false;
    public bool isLasering = false;
    private bool canRotate = true;
    private float tempLaserReload;
    public enum LaserStyle
    {
        SingleTarget,
        Tribeam,
        Circle
    }
    public LaserStyle currentLaserStyle;
    private int circleLaserCount = 90;
    private Anubis_Sprite_Controller sprite_Controller;
    #endregion

    #region AudioClips
    public AudioClip fireBallSound;
    private AudioSource audioSource;
    #endregion

    #region Startup Methods
    private void Awake()
    {
        // FireLaser overwrites this with the controller of each copy it spawns.
        laser_Controller = laserObject.GetComponent<Laser_Controller>();
        sprite_Controller = transform.GetComponent<Anubis_Sprite_Controller>();
        audioSource = transform.GetComponent<AudioSource>();
        // Aim starts on the player; FireLaserAtTarget changes it only until LaserTarget finishes.
        laserTargetTransform = playerTransform;
    }
    #endregion

    #region Lasering methods
    void Start()
    {
        StartCoroutine(LaserRoutine());
    }

    void Update()
    {
        if (canRotate)
        {
            // LookRotation with forward as the view axis turns the local up axis toward the
            // target, so transform.up is the firing direction FireLaser uses.
            transform.rotation = Quaternion.LookRotation(Vector3.forward, laserTargetTransform.position - transform.position);
        }
    }

    private IEnumerator LaserRoutine()
    {
        // Each pass waits, fires only if canLaser is true, then starts a fresh copy of itself. The
        // timer keeps running while firing is off and ends only through StopAllCoroutines.
        yield return new WaitForSeconds(shootingInterval);

        if (canLaser)
        {
            FireLaser();
        }
        StartCoroutine(LaserRoutine());
    }

    private IEnumerator LaserTarget(GameObject Target)
    {
        // The 0.4 second pause gives Update frames to turn toward the new target (while canRotate
        // is true) before the volley uses the current rotation.
        yield return new WaitForSeconds(0.4f);
        FireLaser(true, Target);
        // Normal fire at the player resumes after a quarter interval, e.g. 0.5 s for a 2 s
        // interval.
        yield return new WaitForSeconds(shootingInterval / 4);
        canLaser = true;
        laserTargetTransform = playerTransform;        
    }


    private void FireLaser(bool hurtTrap = false, GameObject Target = null)
    {
        if (currentLaserStyle == LaserStyle.SingleTarget)
        {
            tempLaserObject = Instantiate(laserObject, shootingPosition.position, Quaternion.identity);
            laser_Controller = tempLaserObject.GetComponent<Laser_Controller>();
            laser_Controller.hurtTrap = hurtTrap;
            laser_Controller.parentObject = this.gameObject;
            laser_Controller.target = Target;
            tempLaserObject.transform.SetParent(transform.parent);
            tempLaserObject.transform.rotation = transform.rotation;
            tempLaserObject.transform.Rotate(0, 0, 90);
            // Velocity comes from the boss's up axis, not the copy's, so the 90 degree turn above
            // only changes how the laser looks.
            tempLaserObject.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.up.x, transform.up.y) * laserSpeed;
            sprite_Controller.ShootAnimation();
            audioSource.clip = fireBallSound;
            audioSource.Play();
        }
        else if (currentLaserStyle == LaserStyle.Tribeam)
        {
            float laserAngle = 0;
            for (int i = 0; i < 3; i++)
            {
                tempLaserObject = Instantiate(laserObject, shootingPosition.position, Quaternion.identity);
                laser_Controller = tempLaserObject.GetComponent<Laser_Controller>();
                laser_Controller.hurtTrap = hurtTrap;
                laser_Controller.parentObject = this.gameObject;
                laser_Controller.target = Target;
                tempLaserObject.transform.SetParent(transform.parent);
                tempLaserObject.transform.rotation = transform.rotation;
                switch (i)
                {
                    case 0:
                        laserAngle = 0;
                        break;
                    case 1:
                        laserAngle = -3;
                        break;
                    case 2:
                        laserAngle = 3;
                        break;
                    default:
                        break;
                }
                // Swings each copy about the boss centre by 0, then -3, then +3 degrees, giving a
                // narrow three-way spread.
                tempLaserObject.transform.RotateAround(transform.position, Vector3.forward, laserAngle);
                // Velocity is read from the swung copy before its 90 degree visual turn, so each
                // beam travels along its own angle.
                tempLaserObject.GetComponent<Rigidbody2D>().velocity = new Vector2(tempLaserObject.transform.up.x, tempLaserObject.transform.up.y) * laserSpeed;
                tempLaserObject.transform.Rotate(0, 0, 90);
            }
            sprite_Controller.ShootAnimation();
            audioSource.clip = fireBallSound;
            audioSource.Play();
        }
        else if (currentLaserStyle == LaserStyle.Circle)
        {
            float laserAngle = 0;
            for (int i = 0; i < circleLaserCount; i++)
            {
                tempLaserObject = Instantiate(laserObject, shootingPosition.position, Quaternion.identity);
                laser_Controller = tempLaserObject.GetComponent<Laser_Controller>();
                laser_Controller.hurtTrap = hurtTrap;
                laser_Controller.parentObject = this.gameObject;
                laser_Controller.target = Target;
                tempLaserObject.transform.SetParent(transform.parent);
                tempLaserObject.transform.rotation = transform.rotation;
                tempLaserObject.transform.RotateAround(transform.position, Vector3.forward, laserAngle);
                // Integer division: with 90 beams the step is 360 / 90 = 4 degrees, so the angles
                // run 0, 4, ... 356 and close the circle. A count that does not divide 360 loses
                // the remainder.
                laserAngle = laserAngle + 360 / circleLaserCount;
                tempLaserObject.GetComponent<Rigidbody2D>().velocity = new Vector2(tempLaserObject.transform.up.x, tempLaserObject.transform.up.y) * laserSpeed;
                tempLaserObject.transform.Rotate(0, 0, 90);
            }
            sprite_Controller.ShootAnimation();
            audioSource.clip = fireBallSound;
            // This volume stays on the source for later single and tribeam shots, which do not
            // reset it.
            audioSource.volume = 0.9f;
            audioSource.Play();
        }
    }

    public void FireLaserAtTarget(GameObject Target)
    {
        // Clearing canLaser makes LaserRoutine skip its shots until LaserTarget sets it again.
        canLaser = false;
        laserTargetTransform = Target.transform;
        StartCoroutine(LaserTarget(Target));
    }

    public void StopFiringLasers()
    {
        // This also ends LaserRoutine, so regular firing does not restart on its own. A
        // LaserTarget stopped midway leaves canLaser false.
        StopAllCoroutines();
    }

    public void StopRotation()
    {
        // Freezes the aim, and shots keep going along whatever direction the boss last faced.
        canRotate = false;
    }
    #endregion

}
