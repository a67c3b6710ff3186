/*
 * Drives the intro jeep on its Rigidbody2D. Start sends it right at firstMoveSpeed with particles
 * and a looping engine sound. Hitting the trigger named StopJeep ramps the music down and slows
 * the jeep to a stop. ActivateJeepSequnce then shuts the engine off, plays the get-out sound,
 * shows the player and tells IntroTrailer_PlayerIntroScript to walk. ResumeJeepSequence drives on
 * at secondMoveSpeed and stops background spawning after 0.7 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroTrailerSequence : MonoBehaviour {

    [SerializeField]
    private Animator animator;
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private Rigidbody2D rigidbody2D;

    private bool isMoving;
    private bool jeepStopped;
    private bool rotateJeep;

    public float firstMoveSpeed;
    public float secondMoveSpeed;
    public float abudctSpeed; 
    public float abductRotationSpeed; 
    public float jeepOutOfWaitTime;

    public ParticleSystem exhaustParticles;
    public ParticleSystem dirtParticles;

    public Animator skyAnimator;

    private Animator playerAnimator;
    public Endgame_Text_Controller endgame_Text_Controller;

    public AudioClip jeepStartSound;
    public AudioClip jeepRunningSound;
    public AudioClip jeepGetOut;
    public AudioClip jeepStopEngineSound;

    private AudioSource audioSource;

    public Player_Outside_Intro_Controller player_Outside_Movement;

    public AudioSource backgroundMusic;
    public SpriteRenderer playersSprite;

    public MainMenu_Controller mainMenu_Controller;
    public BackgroundMusic_Controller backgroundMusic_Controller;

    private Background_Moving_Object_List_Controller background_Moving_Object_List_Controller;

    private IntroTrailer_PlayerIntroScript introTrailer_PlayerIntroScript;

    public float firstSlowDownSpeed;

    private void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
    }

    void Start () {
        backgroundMusic_Controller = GameObject.Find("BackgroundMusic").GetComponent<BackgroundMusic_Controller>();
        background_Moving_Object_List_Controller = GameObject.Find("Background Moving Objects").GetComponent<Background_Moving_Object_List_Controller>();
        introTrailer_PlayerIntroScript = GameObject.Find("Player").GetComponent<IntroTrailer_PlayerIntroScript>();

        playerAnimator = GameObject.Find("Player").GetComponent<Animator>();
        // The player stays hidden while riding and is shown in ActivateJeepSequnce when they get
        // out.
        playersSprite.enabled = false;

        rigidbody2D.velocity = new Vector2(firstMoveSpeed, 0);
        dirtParticles.Play();
        exhaustParticles.Play();

        audioSource.loop = true;
        audioSource.clip = jeepRunningSound;
        audioSource.Play();
	}

    // when the jeep arrives this function starts the throwing out of the player
    IEnumerator ActivateJeepSequnce() {
        // The engine is cut only after waiting as long as jeepStartSound lasts.
        yield return new WaitForSeconds(jeepStartSound.length);
        audioSource.Stop();
        exhaustParticles.Stop();
        dirtParticles.Stop();
        animator.SetTrigger("TurnJeepOff");

        audioSource.clip = jeepGetOut;
        audioSource.loop = false;
        audioSource.Play();

        animator.SetTrigger("GetOutOfJeep");
        playersSprite.enabled = true;
        yield return new WaitForSeconds(jeepOutOfWaitTime);
        Debug.Log("Moving Player");

        introTrailer_PlayerIntroScript.MovePlayer();

        StopCoroutine("ActivateJeepSequnce");
    }

    IEnumerator SlowJeepDown(bool firstStep) {
        // Each step subtracts firstSlowDownSpeed; for example, 6 minus 1.5 per step stops in 4
        // steps. A 0.005 s wait is shorter than most frames, so this resumes about once per frame.
        while(rigidbody2D.velocity.x > 0) {
            rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x - firstSlowDownSpeed, 0);
            yield return new WaitForSeconds(0.005f);
        }

        // This clears any negative velocity left by the last subtraction.
        rigidbody2D.velocity = Vector2.zero;

        // With true, the stop reveals the main menu and ramps the music up; with false, as from
        // the StopJeep trigger, the player is let out.
        if (firstStep) {
            mainMenu_Controller.RevealMenu();
            backgroundMusic_Controller.StartWithRampUp(0.05f);
        }
        else {
            StartCoroutine(ActivateJeepSequnce());
        }
        StopCoroutine("SlowJeepDown");
    }

    public void StartJeepSequence() {

    }

    public void ResumeJeepSequence() {
        StartCoroutine(WaitResumeJeep());
        // The new speed applies at once, while spawning stops 0.7 s later in WaitResumeJeep.
        rigidbody2D.velocity = new Vector2(secondMoveSpeed, 0);
    }

    IEnumerator WaitResumeJeep() {
        yield return new WaitForSeconds(0.7f);
        background_Moving_Object_List_Controller.StopSpawning();
        StopCoroutine("WaitResumeJeep");
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // The trigger is matched by the other object's name, so renaming the StopJeep object
        // breaks the stop.
        if(other.name == "StopJeep") {
            backgroundMusic_Controller.StartRampDown(0.01f);
            StartCoroutine(SlowJeepDown(false));
        }
    }
}
