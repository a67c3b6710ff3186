/*
 * Keeps the boss sprite facing the player and plays its attack and death animations. Each frame
 * Update compares x positions and calls FlipSprite when the player crosses to the other side.
 * FlipSprite mirrors the renderer and points Anubis_Laser_Controller at the matching shooting
 * position, and TriggerDeath blocks further flips.
 */
using UnityEngine;

public class Anubis_Sprite_Controller : MonoBehaviour
{

    #region Animators
    Animator myAnimator;
    SpriteRenderer mySpriteRenderer;
    #endregion


    #region Transform references
    Transform playersTransform;
    public Transform shootingPositionTransform;
    public Transform shootingPositionFlippedTransform;
    Vector2 shootingPositionFlipped;
    Vector2 shootingPositionNonFlipped;
    #endregion

    Anubis_Laser_Controller anubis_Laser_Controller;
    private bool facingLeft = true;
    private bool allowFlip = true;

    // Start is called before the first frame update
    void Start()
    {
        myAnimator = transform.GetComponentInChildren<Animator>();
        mySpriteRenderer = transform.GetComponentInChildren<SpriteRenderer>();
        anubis_Laser_Controller = GetComponent<Anubis_Laser_Controller>();
        // Finds the player by the object name "Player"; Update reads this every frame.
        playersTransform = GameObject.Find("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (facingLeft)
        {
            if (playersTransform.position.x > transform.position.x)
            {
                FlipSprite();
            }
        }
        else if (!facingLeft)
        {
            if (playersTransform.position.x < transform.position.x)
            {
                FlipSprite();
            }
        }

    }


    public void ShootAnimation()
    {
        myAnimator.SetTrigger("BossAttack");
    }

    public void TriggerDeath()
    {
        myAnimator.SetTrigger("BossKilled");
        // After this FlipSprite does nothing, though Update still calls it whenever the player
        // crosses sides.
        allowFlip = false;
    }

    private void FlipSprite()
    {
        if (allowFlip)
        {
            facingLeft = !facingLeft;
            mySpriteRenderer.flipX = !mySpriteRenderer.flipX;



            if (facingLeft)
            {
                // Facing left uses the unflipped point, which matches the starting value
                // facingLeft = true.
                anubis_Laser_Controller.shootingPosition = shootingPositionTransform;
            }
            else
            {
                anubis_Laser_Controller.shootingPosition = shootingPositionFlippedTransform;
            }
        }
    }
}
