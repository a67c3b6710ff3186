/*
 * Enemy body component whose only working member is Death, which Enemy_Stats calls when health
 * reaches zero. Awake caches the stats and sprite renderer components from the same object.
 */
using UnityEngine;

public class Enemy_Controller : MonoBehaviour
{
    #region Shooting
    public int shootingIntervalMin;
    public int shootingIntervalMax;
    private float shootTimer;
    public int LaserSpeed;
    private Laser_Stats myLaserStats;
    public bool shootLaser = false;
    public bool isShooting = false;
    private bool playerLockedOn = false;
    public Transform shootingPosition;
    #endregion

    #region Transform and sprite variables
    private Transform playersTransform;
    private bool isFacingRight;
    private int facingRightValue;
    private Vector3 tempScale;
    private SpriteRenderer spriteRenderer;
    #endregion

    Enemy_Stats myStats;
    private void Awake()
    {
        myStats = GetComponent<Enemy_Stats>();
        spriteRenderer = GetComponent<SpriteRenderer>();

    }

    public void Death()
    {
        // Removes the whole enemy object together with its components and children.
        Destroy(gameObject);
    }

    void Flip()
    {

    }
}
