using UnityEngine;

/// <summary>
/// Player movement on top of PhysicsObject: reads input each velocity update and writes
/// targetVelocity for the base class to apply.
/// </summary>
public class PlayerPlatformerController : PhysicsObject
{
    public float maxSpeed = 7;             // The maximum speed the player can move at
    public float jumpTakeOffSpeed = 7;     // The speed the player takes off at when jumping

    Player_Stats playerStats;
    SpriteRenderer spriteRenderer;         // Holds the SpriteRenderer attached to the player
    Animator animator;                     // Holds the Animator attached to the player
    Animator jumpAirAnimator;              // Animator used for air jumping and falling
    Game_Manager gameManager;
    public bool punchPlayer;               // Pushes player
    public float punchForce = 10;          // Holds the punch force when a player is punched

    Vector2 extraForce;                    // Holds an extra force to move the player by
    bool isMoving;                         // Holds if the player is moving or not
    bool wantsToJump;                      // Holds if the player is wanting to jump
    bool hasAirJumped;                     // Holds if the player has air jumped since being on the ground

    public bool isFacingRight = true;      // Checks if the player is facing right  false sets to face left
    public ParticleSystem particleSystem;
    public float maxGroundTimer = 0.15f;   // Max amount of time the player can retain being able to jump after hitting the ground
    public bool canCircleJump;             // Checks if the player can circle jump off walls or not
    public bool isGrounded;                // Holds if the player is grounded or not. Used for circle jumping
    bool groundedTimerActive;              // Checks if the grounded timer has been activated, used for circle jumping
    bool groundTimerUsed;                  // Holds if the ground timer has been used yet since being grounded last
    float groundTimer;                     // Holds the time since last being grounded, used for circle jumping

    AudioSource audioSource;               // Holds the audio source of the player. Used to pplay the players own sound effects
    public AudioClip jumpSound;            // Holds the clip for the jump sound

   /// <summary>
   /// Awake is called when the object is activated
   /// </summary>
    void Awake()
    {
        extraForce = Vector2.zero;               // Sets the extra player force to be zero/not used
        spriteRenderer = GetComponent<SpriteRenderer>();    // Receives the SpriteRenderer from the player GameObject
        audioSource = GetComponent<AudioSource>();          // Receives the AudioSource component from the player

        animator = GetComponent<Animator>();  // Receives the Animator from the player GameObject
        playerStats = GetComponent<Player_Stats>();
        jumpAirAnimator = transform.Find("Player Air Push").GetComponent<Animator>();   // Air Jump and Falling Animator
    }

    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<Game_Manager>();
    }

    protected override void ComputeVelocity()
    {
        Vector2 move = Vector2.zero;         // The movement of the player, initialised to zero

        bool flipSprite = false;             // Checks if the sprite should be flipped

        isGrounded = grounded;

        // A punch pushes the player up once.
        if (punchPlayer)
        {
            velocity.y = punchForce;
            punchPlayer = false;
        }

        // Input and jumping are skipped while dead, in a menu or frozen, so move stays zero and only
        // extraForce still moves the player. The particles below run in every case.
        if (playerStats.isDead == false && gameManager.menuOpen == false && gameManager.freezePlayer == false)
        {
            // Coyote timer: it starts on the first airborne frame, but only if the jump window has
            // not been used since the last landing.
            if (!isGrounded && groundedTimerActive == false && groundTimerUsed == false)
            {
                groundedTimerActive = true;
            }
            else if (!isGrounded && groundedTimerActive == true)
            {
                groundTimer += Time.deltaTime;
            }
            else if (isGrounded == true)
            {
                groundedTimerActive = false;
                groundTimer = 0;
                groundTimerUsed = false;
            }


            move.x = Input.GetAxis("Horizontal");     // Gets the movent from the player horizontal input



            #region Air Jumping
            // The air jump only comes back on landing.
            if (playerStats.canAirJump == true && grounded == true && hasAirJumped == true)
            {
                hasAirJumped = false;
            }
            #endregion


            #region VelocityHandling
            // && binds tighter than ||, so there are three ways to jump: grounded, inside an
            // unused coyote window (groundTimer up to maxGroundTimer, 0.15s by default), or an air
            // jump not yet spent.
            if (Input.GetButtonDown("Jump") && (grounded == true || groundedTimerActive == true && groundTimerUsed == false && groundTimer <= maxGroundTimer || playerStats.canAirJump == true && hasAirJumped == false))
            {
                // This is also set on a ground jump, so leaving the ground by jumping does not
                // open a coyote window for a second jump.
                groundTimerUsed = true;
                velocity.y = jumpTakeOffSpeed;

                // Any jump while not grounded spends the air jump when air jumping is allowed,
                // including a jump taken inside the coyote window.
                if(playerStats.canAirJump == true && grounded == false)
                {
                    jumpAirAnimator.SetTrigger("AirJump");
                    hasAirJumped = true;
                }
            }
            else if (Input.GetButtonUp("Jump"))
            {
                if (velocity.y > 0)
                {
                    // Releasing Jump while rising halves the upward speed, giving a variable jump
                    // height, e.g. 7 becomes 3.5.
                    velocity.y = velocity.y * 0.5f;
                }
            }

            if (spriteRenderer.flipX == true ? move.x > shellRadius : move.x < -shellRadius)
            {
                spriteRenderer.flipX = !spriteRenderer.flipX;
                isFacingRight = !isFacingRight;

                // Negating the y component reverses a rotation about the Y axis, mirroring the
                // emitter to match the sprite flip.
                particleSystem.transform.rotation = new Quaternion(particleSystem.transform.rotation.x, particleSystem.transform.rotation.y * -1, particleSystem.transform.rotation.z, particleSystem.transform.rotation.w);
            }

            if (Mathf.Abs(move.x) > shellRadius)
            {
                isMoving = true;
            }
            else
            {
                isMoving = false;
            }
            #endregion
        }

        #region Particle Systems
        if (particleSystem.isPlaying == true)
        {
            // Pausing rather than stopping lets the dust resume where it was once the menu
            // closes.
            if (gameManager.menuOpen)
            {
                particleSystem.Pause();
            }
            else if (isMoving == false || grounded == false || playerStats.isDead == true)
            {
                particleSystem.Stop();
            }
        }
        else if (particleSystem.isStopped == true || particleSystem.isPaused == true)
        {
            if (isMoving == true && grounded == true && gameManager.menuOpen == false)
            {
                particleSystem.Play();
            }
        }
        #endregion

        // This sits outside the guard so the walk animation also ends while frozen.
        if (gameManager.freezePlayer == true)
        {
            isMoving = false;
        }


        #region Animator
        animator.SetBool("IsWalking", isMoving);
        #endregion

        // Example: input 0.5 with maxSpeed 7 gives 3.5 plus any extraForce.
        targetVelocity = move * maxSpeed + extraForce;    // Moves the player with the speed of the maxSpeed and any external force
    }

    /// <summary>
    /// The force persists until replaced; pass Vector2.zero to clear it.
    /// </summary>
    public void SetExtraForce(Vector2 force)
    {
        extraForce = force;
    }
}
