using UnityEngine;

/// <summary>
/// Self-contained movement, jump and laser controller that reads input directly.
/// </summary>
public class Player_Controller_Save : MonoBehaviour
{
    #region Physics & RigidBody
    Rigidbody2D myRigidBody;
    #endregion

    #region Animations
    Animator anim;
    #endregion

    #region Player Input
    float inputX;
    float inputY;
    #endregion

    #region Player Speed and Jump values
    public float maxSpeedX = 10f; //The player's max speed
    private bool facingRight = true; //Used to check if the player gets flipped
    private int facingRightValue = 1;
    public float jumpForce = 700f; //The amount of X added to the player once jumped
    public bool jump1Unlocked = true; //This is whether the player can jump when on the ground or not
    public bool jump2Unlocked; //This is whether the player can jump when in mid-air or not
    public bool jumpPressed = false; //This is used just to stop the player from being able to hold down the key for the jump
    private bool isJumping = false; //Once the player is grounded this gets set to true. This is used to play the jump animation, and jump the player only once
    private bool isGrounded; //Use to check if the player is on the ground
    public bool canJump1; //This is a variable to check if the player can jump when on the ground
    public bool canJump2; //This is a variable to check if the player can jump when in mid-air

    #region Ground Check Values
    //These values are used when checking if the player is on the ground. This is the radius of the ball used to stop the player.
    private float groundCheckRadius = 0.2f;
    public Transform groundCheck; //Set an empty object in game where you want to check for ground. I have this by the players legs
    public LayerMask whatIsGround; //Use this to give the empty object a layer called Ground. If its not a ground then its a wall, and we dont want to stop the player
    #endregion
    

    #endregion

    #region Laser Variables
    public float laserReloadTime;
    private Vector3 tempScale; //This is used temporarily while we calculate if we should flip the player (If we flip the player in firing mid-air, the laser object will flip)
    public bool canLaser = true; //A boolean stating if the player can fire a laser
    public bool laserUnlocked = true;
    public bool isLasering; //A boolean stating if the player is firing a laser
    private float tempLaserReload; //A variable used to deduct the laserReloadTime
    public Transform laserStartingPosition; //The position of the laser (FirePoint)
    public GameObject laserObject; //The laser object (prefab)
    private GameObject tempLaserObject; //The laser in-game object. This is needed as we deleted the existing laser and just remake it
    private float laserSpeed;
    #endregion

    #region Audio Variables

    #endregion

    #region Awake Method
    private void Awake()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        laserSpeed = laserObject.GetComponent<Laser_Controller>().laserSpeed;
        tempLaserReload = laserReloadTime; // A full counter, so the first press fires
    }

    #endregion

    #region Update Jump and Laser
    void Update()
    {
        // Grounded when any collider on the whatIsGround layers lies within 0.2 units of
        // groundCheck.
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, whatIsGround); //Check if we have anything to stop us. Create a small circle for us to collide with

        // Cleared once the jump axis falls to near zero.
        if (jumpPressed && Input.GetAxis("Jump") <= 0.01f) //If we have pressed jump and we release it, allow us to jump again
        {
            jumpPressed = false;
        }

        // Jumps are refilled only while grounded and while no jump is waiting for FixedUpdate.
        if (isGrounded && !isJumping) //If we are on the ground, and we are not jumping then we can jump 
        {
            if (jump1Unlocked)
            {
                canJump1 = true; //Allow the player to jump when on the ground
            }
            if(jump2Unlocked)
            {
                canJump2 = true; //Allow the player to jump when in mid-air
            }
        }

        if (Input.GetButtonDown("Jump")) //Checks if we pressed Jump -> If we did then do the next check
        {
            // This reduces to canJump1 or an unlocked, unspent mid-air jump. The isGrounded part
            // changes nothing.
            if ((isGrounded && canJump1) || (canJump1||(jump2Unlocked && canJump2))) //Checks if we are on the ground, is we are allocated to jump on the ground, if the player can jump in the air && if the player can jump in the air
            {
                // The ground jump is spent first. The mid-air jump is used only after it is gone.
                if (!canJump1) //Ensure the player saves a jump
                {
                    canJump2 = false; //Use up the mid-air jump
                }
                else
                {

                    canJump1 = false; //Use up the ground jump
                }

                // The press is caught in Update, and the flag carries it to FixedUpdate, where the
                // force is applied.
                isJumping = true; //Tell the game that we are jumping
            }
        }

        if (Input.GetButtonDown("Fire1") && !isLasering && canLaser) //If the player pressed the Laser Button (CTRL by default), and the player is not firing a laser, and the player is allowed to fire lasers, fire laser
        {
            isLasering = true;
            canLaser = false;
        }
    }
    #endregion

    #region Physics Update
    void FixedUpdate()
    {
        inputX = Input.GetAxis("Horizontal"); //Check if we have pressed Horizontal, and get the value of the key pressed.
        inputY = Input.GetAxis("Vertical"); //Check if we have pressed Vertical, and get the value of the key pressed.

        // Horizontal speed is set directly, so it reaches inputX * maxSpeedX at once. y is kept so
        // gravity and jumps are untouched.
        myRigidBody.velocity = new Vector2(inputX * maxSpeedX, myRigidBody.velocity.y); //Add the force for when we pressed the Change/Horizontal buttons (A/D default) * the top speed we can go.

        // The 0.01 dead zone stops flips on axis noise. && binds tighter than ||, so each side
        // pairs a facing with a direction.
        if (facingRight && inputX < -0.01 || !facingRight && inputX > 0.01) //Ensure the player is flipped correctly
        {
            Flip();
        }

        if (isJumping) //Check if we have pressed the Jump button and check if the player is Jumping
        {
            // A falling body is stopped first so a mid-air jump gets the full rise instead of
            // fighting the fall.
            if (myRigidBody.velocity.y < 0)
            {
                myRigidBody.velocity = new Vector2(myRigidBody.velocity.x, 0); //If the player is falling, and the player is 'jumping' reset the Y of the velocity
            }
            // Default ForceMode2D.Force for one step gives jumpForce * fixedDeltaTime. 700 * 0.02
            // = 14, which is 14 units/s upward at mass 1.
            myRigidBody.AddForce(Vector2.up * jumpForce); //Add the force upwards.
            isJumping = false;//Tell the game that we are not jumping anymore
        }

        #region Laser
        if (isLasering) //If the player is lasering
        {
            // Same rule as the player controller: the laser spawns only on the step where the
            // reload equals laserReloadTime.
            if (tempLaserReload == laserReloadTime) //If the tempLaserReload is max value (so only once per fire)
            {
                tempLaserObject = Instantiate(laserObject, laserStartingPosition);

                tempLaserObject.transform.SetParent(transform.parent);

                if (facingRight)
                {
                    facingRightValue = 1;
                }
                else
                {
                    facingRightValue = -1;
                }
                    // Player speed is added so the shot outruns a running player. laserSpeed 15
                    // while moving left at 10 gives -25.
                    tempLaserObject.GetComponent<Rigidbody2D>().velocity = new Vector2((laserSpeed + Mathf.Abs(myRigidBody.velocity.x))* facingRightValue, 0);
            }

            tempLaserReload = tempLaserReload - Time.deltaTime;
            if(tempLaserReload <= 0)
            {
                tempLaserReload = laserReloadTime;
                isLasering = false;
                canLaser = true;
            }
        }
        #endregion
    }
    #endregion

    #region Kill Player and Flip Player methods
    void KillPlayer()
    {
    }

    /// <summary>
    /// Negating x scale also mirrors children such as laserStartingPosition.
    /// </summary>
    void Flip()
    {
        facingRight = !facingRight;
        tempScale = transform.localScale;
        tempScale.x *= -1;
        transform.localScale = tempScale;
    }
    #endregion
}
