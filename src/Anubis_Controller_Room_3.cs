using System.Collections;
using UnityEngine;

/// <summary>
/// Boss that tracks the player's height inside a rectangle, reacts to hits, and falls as a dynamic
/// body on death.
/// </summary>
public class Anubis_Controller_Room_3 : MonoBehaviour
{
    public Transform playersTransform;
    public Transform topLeftBound;
    public Transform bottomRightBound;
    public float moveSpeed;           // Holds the movement speed while moving around
    public float deathSpeed;          // Holds the death speed when moving towards the death position

    public int health = 7;                      // Holds the health of the demon
    public bool canTakeDamage = true;           // Holds if the demon can take damage or not
    float invincibilityTime = 1;                // Flashing red invicibility time
    float moveSpeedIncreaseValue = 0.1f;        // Holds the amount of movement speed to increase

    float newX;
    float newY;
    Vector2 targetPosition;
    Vector2 deathPosition;

    private bool isMoving = true;

    Rigidbody2D myRigidBody;
    SpriteRenderer spriteRenderer;
    public Color flashDamageColor;      // Holds the colour when flashed damage
    Color originalColor;                // Holds the demons original colour

    public float flashRedTime;          // Holds the flash red time
    bool isDead;                        // Holds if the demon eye is dead or not
    bool playingDeathVictory;           // Holds if the player is playing the death victory animation
    bool playerEntred;
    Anubis_Laser_Controller anubis_Laser_Controller;
    Anubis_Sprite_Controller sprite_Controller;
    public Collider2D livingCollider;
    public Collider2D deathCollider;


    float movementXChange = 1;
    float movementYChange = 1;
    float currentTimeChange;
    float currentTimeChangeX;
    float currentTimeChangeY;


    public PuzzleDoorController puzzleDoorController;
    public CameraBounds_Controller cameraBounds_Controller;
    public AudioClip hurtClip;
    public AudioClip deathClip;
    public AudioSource bossAudioSource;


    void Awake()
    {
        anubis_Laser_Controller = GetComponent<Anubis_Laser_Controller>();
        sprite_Controller = transform.GetComponent<Anubis_Sprite_Controller>();
        spriteRenderer = transform.GetComponentInChildren<SpriteRenderer>();

        myRigidBody = GetComponent<Rigidbody2D>();    // Receives the rigid body from the demon eye
        originalColor = spriteRenderer.color;          // Receives the original colour of the demon when Awoken
        deathPosition = new Vector2(0, 0);
    }

    void Start()
    {

    }

    void Update()
    {
        float step = moveSpeed * Time.deltaTime;       // The movement speed for movement

        // Time.fixedTime is read inside Update, so the sine only changes once per physics step.
        currentTimeChange = Mathf.Sin(Time.fixedTime);

        if (!isDead)
        {
            newY = playersTransform.position.y;         // The new Y position to go to
            // The target is held at a bound only when both the boss and the player are beyond it.
            if (transform.position.y >= topLeftBound.position.y && playersTransform.position.y >= topLeftBound.position.y)
            {
                newY = topLeftBound.position.y;
            }
            else if (transform.position.y <= bottomRightBound.position.y)
            {
                if (playersTransform.position.y <= bottomRightBound.position.y)
                {
                    newY = bottomRightBound.position.y;
                }
            }

            // Random jitter between 0.75 and 1.2 is applied every frame, making the drift uneven.
            currentTimeChangeX = currentTimeChange * movementXChange * Random.Range(0.75f, 1.2f);
            currentTimeChangeY = currentTimeChange * movementYChange * Random.Range(0.75f, 1.2f);

            newY = newY + currentTimeChangeY;                   // The movement position upwards

            newX = transform.position.x + currentTimeChangeX;

            // topLeftBound supplies min X and max Y, and bottomRightBound supplies max X and min
            // Y.
            if (newY >= topLeftBound.position.y)
            {
                newY = topLeftBound.position.y;
            }
            else if (newY < bottomRightBound.position.y)
            {
                newY = bottomRightBound.position.y;
            }

            if (newX >= bottomRightBound.position.x)
            {
                newX = bottomRightBound.position.x;
            }
            else if (newX < topLeftBound.position.x)
            {
                newX = topLeftBound.position.x;
            }

            targetPosition.Set(newX, newY);
        }
        else
        {
            // Runs once: the body turns Dynamic so it falls, and the colliders are swapped.
            if (isMoving == true)
            {
                isMoving = false;

                myRigidBody.bodyType = RigidbodyType2D.Dynamic;
                livingCollider.enabled = false;
                deathCollider.enabled = true;
            }
        }

        if (isMoving == true)
        {
            // MoveTowards never passes the target, and step grows as hits raise moveSpeed.
            transform.position = Vector2.MoveTowards(transform.position, targetPosition, step);    // Slowly moves the demon towards the target  
        }
    }

    /* KIT: Used to hurt the demon */
    public void TakeDamage(int amount, GameObject arrowTrap)
    {
        // Hits during the invincibility window are ignored entirely, sound included.
        if (canTakeDamage == true)
        {
            bossAudioSource.PlayOneShot(hurtClip);

            canTakeDamage = false;                   // No longer able to take damage during the invincibility time
            StartCoroutine(ToggleInvincibility());

            // KIT: Lower the health of the demon
            health -= amount;

            StartCoroutine(FlashRed());

            // The speed is raised before the switch, so the hit that reaches 3 still adds 0.1.
            // From 7 health with 1 damage per hit: 0.1 four times, then 0.2 twice, for +0.8 in
            // total.
            moveSpeed += moveSpeedIncreaseValue;

            // Only exact health values change behaviour, so damage over 1 can skip a laser style.
            switch (health)
            {
                case 4:
                    anubis_Laser_Controller.currentLaserStyle = Anubis_Laser_Controller.LaserStyle.Tribeam;
                    break;

                case 3:
                    moveSpeedIncreaseValue = 0.2f;
                    break;

                case 2:
                    anubis_Laser_Controller.currentLaserStyle = Anubis_Laser_Controller.LaserStyle.Circle;
                    break;
            }

            // The killing hit fires no laser.
            if (health <= 0)
            {
                health = 0;

                anubis_Laser_Controller.StopFiringLasers();
                anubis_Laser_Controller.StopRotation();

                Die();
            }
            else
            {
                anubis_Laser_Controller.FireLaserAtTarget(arrowTrap);
            }
        }
    }

    IEnumerator FlashRed()
    {
        spriteRenderer.color = flashDamageColor;                  // Sets the colour of the demon sprites to the damage colour

        yield return new WaitForSeconds(flashRedTime);          // waits for an amount of seconds

        spriteRenderer.color = originalColor;                     // Sets the colour of the demon sprites to its original colour
    }

    /* KIT: Toggles the ability to take damage from the player */
    IEnumerator ToggleInvincibility()
    {
        // KIT: Waits for a small amount of time
        yield return new WaitForSeconds(invincibilityTime);

        // KIT: Sets the ability of the demon to take damage
        canTakeDamage = true;
    }

    /* KIT: Kills the demon eye and stops its ability to attack */
    void Die()
    {
        // KIT: Sets the dead variable to true
        isDead = true;
        canTakeDamage = false;

        // These match Anubis_Death_Trigger_Room_3, plus sound and an achievement.
        cameraBounds_Controller.SetCameraBound(1);

        puzzleDoorController.OpenDoor();

        sprite_Controller.TriggerDeath();

        bossAudioSource.clip = deathClip;
        bossAudioSource.PlayOneShot(deathClip);

        // Unlock Achievement(s)
        Steam_Achievements.script.UnlockSteamAchievement("Defeat_Anubis");
    }
}
