using PowerTools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Player laser firing, death and respawn. Movement lives in PlayerPlatformerController.
/// </summary>
public class Player_Controller : MonoBehaviour
{
    #region Controllers and Scripts

    Animator anim; //Controlls player animations
    PlayerPlatformerController playerPlatformer; //This script controls the player movement
    Game_Manager gameManager; //This script controls the game (UI/Menus/ESC)
    Player_Stats playerStats; //This script controls the current player stats 
    GameStats_Controller gameStats_Controller; //This script controls the in game stats (AKA death counter)
    #endregion

    #region Laser Variables

    public Transform laserStartingPosition; //The position of the laser (FirePoint)
    public float laserReloadTime; //The amount of time to wait before allowing another laser to be fired
    public bool canLaser; //A boolean stating if the player can fire a laser
    public bool isLasering; //A boolean stating if the player is firing a laser
    private float tempLaserReload; //A variable used to deduct the laserReloadTime
    public GameObject laserObject; //The laser object (prefab)
    private GameObject tempLaserObject; //The laser in-game object. This is needed as we deleted the existing laser and just remake it
    private float laserSpeed;
    private Laser_Controller laserController;
    private Vector3 tempScale; //This is used temporarily while we calculate if we should flip the player (If we flip the player in firing mid-air, the laser object will flip)
    #endregion

    #region Animation and Audio Variables

    private Animator animator; //This is used to run checks to see if the player is alive or dead
    private AudioSource audioSource;
    public AudioClip deathSound;
    #endregion

    public bool laserUnlocked = true;
    private int facingRightValue = 1;
    private bool respawnAtStart = true;
    public float respawnTime = 3;
    private EscapeRoomLavaController escapeRoomLavaController;

    private void Awake()
    {
        playerPlatformer = GetComponent<PlayerPlatformerController>();
        playerStats = GetComponent<Player_Stats>();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<Game_Manager>(); //Get the reference to the Game Manager
        laserSpeed = laserObject.GetComponent<Laser_Controller>().laserSpeed;
        tempLaserReload = laserReloadTime; // A full counter, so the first press fires
        gameStats_Controller = GameObject.Find("HUD").GetComponent<GameStats_Controller>();

        // The lava controller exists only in the "Tower Escape" scene. The same check guards
        // ResetLava on respawn.
        if(SceneManager.GetActiveScene().name == "Tower Escape")
        {
            escapeRoomLavaController = GameObject.Find("Lava square").GetComponent<EscapeRoomLavaController>();
        }
    }

    #region Update Jump/Laser
    void Update()
    {
        if (!playerStats.isDead && !gameManager.menuOpen) //Ensure the player is alive before checking for input, also ensure the game is not paused
        {
            if (Input.GetButtonDown("Fire1") && !isLasering && canLaser) //If the player pressed the Laser Button (CTRL by default), and the player is not firing a laser, and the player is allowed to fire lasers, fire laser
            {
                isLasering = true;
                canLaser = false;
            }

            // Only raises punchPlayer. PlayerPlatformerController acts on it in ComputeVelocity.
            if (Input.GetKeyDown(KeyCode.K))
            {
                playerPlatformer.punchPlayer = true;
            }
            
        }
    }
    #endregion

    #region Physics Update
    void FixedUpdate()
    {
        #region Laser
        if (isLasering) //If the player is lasering
        {
            // Exact float equality holds only on the first physics step after the reload resets,
            // so each cycle spawns one laser.
            if (tempLaserReload == laserReloadTime) //If the tempLaserReload is max value (so only once per fire)
            {
                if (playerPlatformer.isFacingRight)
                {
                    facingRightValue = 1;
                    // The sign of the fire point's x scale follows the facing, and Abs keeps its
                    // size. The laser spawned under it inherits the mirrored scale.
                    tempScale = laserStartingPosition.localScale;
                    tempScale.x = Mathf.Abs(tempScale.x);
                    laserStartingPosition.localScale = tempScale;
                }
                else
                {
                    facingRightValue = -1;
                    tempScale = laserStartingPosition.localScale;
                    tempScale.x = Mathf.Abs(tempScale.x) * -1;
                    laserStartingPosition.localScale = tempScale;
                }

                // Spawned under the fire point to take its position and scale, then moved under
                // the player's parent so it does not follow the player.
                tempLaserObject = Instantiate(laserObject, laserStartingPosition);

                laserController = tempLaserObject.GetComponent<Laser_Controller>();
                laserController.parentObject = gameObject;

                tempLaserObject.transform.SetParent(transform.parent);
                tempLaserObject.GetComponent<Rigidbody2D>().velocity = new Vector2(laserSpeed * facingRightValue, 0);
            }

            // Inside FixedUpdate, Time.deltaTime returns the fixed step. A 0.5 second reload at
            // 0.02 is 25 physics steps.
            tempLaserReload = tempLaserReload - Time.deltaTime;
            if (tempLaserReload <= 0)
            {
                tempLaserReload = laserReloadTime;
                isLasering = false;
                canLaser = true;
            }
        }
        #endregion
    }
    #endregion



    #region Player died method
    /// <summary>
    /// The isDead guard means repeated hits while dying count only one death. useAchievment is
    /// passed on to AddDeath.
    /// </summary>
    public void Kill(bool useAchievment)
    {
        if (!playerStats.isDead)
        {
            playerStats.isDead = true;
            gameStats_Controller.AddDeath(useAchievment);

            animator.SetBool("IsDead", playerStats.isDead);
            Debug.Log("DEAD");
            audioSource.clip = deathSound;
            audioSource.Play();
            // isDead stays true until KillPlayer ends, which blocks input in Update.
            StartCoroutine(KillPlayer());
        }
    }

    IEnumerator KillPlayer()
    {
        // The delay comes from Player_Stats.respawnTime.
        yield return new WaitForSeconds(playerStats.respawnTime);
        
        if (gameManager.respawnAtStart)
        {
            // Respawn point is location plus offset. A location of (10, 2) with offset (0, 1) puts
            // the player at (10, 3).
            transform.position = new Vector2(gameManager.startLocation.position.x + gameManager.startOffset.x, gameManager.startLocation.position.y + gameManager.startOffset.y);
            playerStats.isDead = false;
        }
        else
        {
            transform.position = new Vector2(gameManager.respawnLocation.position.x + gameManager.respawnOffset.x, gameManager.respawnLocation.position.y + gameManager.respawnOffset.y);
            playerStats.isDead = false;
        }

        // Cleared only after the move, so the death animation lasts until the teleport.
        animator.SetBool("IsDead", playerStats.isDead);

        if (SceneManager.GetActiveScene().name == "Tower Escape")
        {
            escapeRoomLavaController.ResetLava();
        }
        
    }

    #endregion

}
