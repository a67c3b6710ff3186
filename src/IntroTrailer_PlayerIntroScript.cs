/*
 * Moves the intro player through PhysicsObject's targetVelocity. While followJeep is set, the
 * player is snapped to the jeep's position every frame. MovePlayer, called once the jeep stops,
 * detaches the player and walks them right. The trigger named Player Stop then halts the player
 * and loads the "Intro Inside" level.
 */
using UnityEngine;

public class IntroTrailer_PlayerIntroScript : PhysicsObject {

    [SerializeField]
    private SpriteRenderer spriteRenderer;
    private Animator animator;
    public ParticleSystem particleSystem;

    private bool isMoving;
    private bool collidedWithJeep;

    public float maxSpeed = 7;
    public bool isFacingRight = true;

    private Vector2 move;

    public bool followJeep = true;
    public Transform jeepTransform;

    public float startWalkingSpeed = 2;
    private bool moveLeft = false;
    private IntroTrailerSequence introTrailerSequence;

    public bool inJeep = true;

    public AudioClip PlayerWalkingOutside;
    private AudioSource audioSource;

    public bool StartMoving;

    private Game_Manager gameManager;

    private BackgroundMusic_Controller backgroundMusic_Controller;

    public bool stopPlayer;

    private bool movePlayerRight;

	private void Awake () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        // move is computed once here, so later changes to startWalkingSpeed have no effect.
        move = Vector2.right * startWalkingSpeed;
    }

    private void Start() {
        gameManager = GameObject.Find("GameManager").GetComponent<Game_Manager>();
        backgroundMusic_Controller = GameObject.Find("BackgroundMusic").GetComponent<BackgroundMusic_Controller>();
        targetVelocity = Vector2.zero;
    }

    private void Update () {
        // Following the jeep takes priority over stopping or walking, and the stop branch only
        // writes when the velocity is not already zero.
        if (followJeep) {
            Debug.Log("following jeep");
            transform.position = jeepTransform.position;
        }
        else if (stopPlayer && targetVelocity != Vector2.zero) {
            Debug.Log("Stopped Player");
            targetVelocity = Vector2.zero;
        }else if (movePlayerRight) {
            Debug.Log("Moving Player");
            targetVelocity = move;
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        // The player reacts only to the first Jeep contact, and Player Stop has effect only after
        // that contact has happened.
        if(!collidedWithJeep && other.name == "Jeep") {
            collidedWithJeep = true;
            Debug.Log("catching Player");
            jeepTransform = other.transform;
            followJeep = true;

        } else if (collidedWithJeep && other.name == "Player Stop") {
            stopPlayer = true;
            movePlayerRight = false;
            targetVelocity = Vector2.zero;
            animator.SetBool("IsWalking", false);
            particleSystem.Stop();
            audioSource.Stop();
            // Walking, particles and sound are stopped before the next level loads.
            gameManager.GoToLevel("Intro Inside");
        }
    }

    public void MovePlayer() {
        followJeep = false;
        stopPlayer = false;
        // Update picks up movePlayerRight on the next frame and sets targetVelocity to move.
        movePlayerRight = true;
        animator.SetBool("IsWalking", true);
        audioSource.loop = true;
        audioSource.clip = PlayerWalkingOutside;
        audioSource.Play();
        particleSystem.Play();
    }
}
