/*
 * Moves the player through the outdoor intro by setting PhysicsObject's targetVelocity. While
 * followJeep is set, the player is pinned to the jeep's position, and the first contact with the
 * object named Jeep starts the jeep's braking sequence. MovePlayer is called once the player gets
 * out; it walks the player right with animation, sound and dust. The "Player Stop" trigger then
 * halts all of this and loads "Intro Inside".
 */
using UnityEngine;

public class Player_Outside_Intro_Controller : PhysicsObject
{
    public float maxSpeed = 7f;
    public bool isFacingRight = true;
    public bool followJeep = true;
    public bool StartMoving;
    public bool stopPlayer;
    bool movePlayerRight;
    bool isMoving;
    public float startWalkingSpeed = 2;

    public bool inJeep = true;

    SpriteRenderer spriteRenderer;
    Animator animator;
    public ParticleSystem particleSystem;
    bool collidedWithJeep;
    Vector2 move;
    bool moveLeft;
    public Transform jeepTransform;
    public AudioClip PlayerWalkingOutside;
    AudioSource audioSource;

    Game_Manager gameManager;
    Jeep_Intro_Controller jeep_Intro_Controller;
    BackgroundMusic_Controller backgroundMusic_Controller;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        // The walking velocity is fixed here, so changing startWalkingSpeed after Awake has no
        // effect.
        move = Vector2.right*startWalkingSpeed;
    }

    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<Game_Manager>();
        backgroundMusic_Controller = GameObject.Find("BackgroundMusic").GetComponent<BackgroundMusic_Controller>();
        targetVelocity = Vector3.zero;
    }

    void Update()
    {
        // Position is written straight to the transform each frame, and this branch takes priority
        // over the other two.
        if (followJeep)
            gameObject.transform.position = jeepTransform.position;
        else if (stopPlayer && targetVelocity != Vector2.zero)
        {
            targetVelocity = Vector2.zero;
        }
        else if (movePlayerRight)
            targetVelocity = move;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // collidedWithJeep lets the jeep start only on the first contact, and it also blocks the
        // stop trigger below until that contact has happened.
        if(!collidedWithJeep && other.name == "Jeep")
        {
            collidedWithJeep = true;
            Debug.Log("catching Player");
            jeepTransform = other.transform;
            jeep_Intro_Controller = other.GetComponent<Jeep_Intro_Controller>();
            jeep_Intro_Controller.StartJeepSequence();
            followJeep = true;
        }
        else if(collidedWithJeep && other.name == "Player Stop")
        {
            stopPlayer = true;
            movePlayerRight = false;
            targetVelocity = Vector2.zero;
            animator.SetBool("IsWalking", false);
            particleSystem.Stop();
            audioSource.Stop();
            gameManager.GoToLevel("Intro Inside");
        }
    }

    public void MovePlayer()
    {
        // Clearing followJeep releases the player, so the movePlayerRight branch in Update can
        // drive it.
        followJeep = false;
        stopPlayer = false;
        movePlayerRight = true;
        animator.SetBool("IsWalking", true);
        audioSource.loop = true;
        audioSource.clip = PlayerWalkingOutside;
        audioSource.Play();
        particleSystem.Play();
    }
}
