/*
 * Drives the jeep through the outdoor intro in stages. Start sends it right at firstMoveSpeed with
 * dust, exhaust and a looping engine sound, while the player sprite stays hidden. The player's
 * trigger calls StartJeepSequence, which brakes to a stop and reveals the menu. ResumeJeepSequence
 * then drives on at secondMoveSpeed and stops background spawning shortly after. Reaching the
 * StopJeep trigger brakes again and runs ActivateJeepSequnce, which switches the effects off,
 * plays the exit animation and sound, shows the player and hands control to MovePlayer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Jeep_Intro_Controller : MonoBehaviour
{
    Animator animator;
    SpriteRenderer spriteRenderer;
    Rigidbody2D rigidbody2D;
    bool isMoving;
    bool jeepStopped;
    bool rotateJeep;

    public float firstMoveSpeed;
    public float firstSlowDownSpeed;
    public float secondMoveSpeed;
    public float abudctSpeed;
    public float abductRotationSpeed;
    public float jeepOutOfWaitTime;

    public ParticleSystem exhaustParticles;
    public ParticleSystem dirtParticles;

    public Animator skyAnimator;
    Animator playerAnimator;
    public Endgame_Text_Controller endgame_Text_Controller;

    public AudioClip jeepStartSound;
    public AudioClip jeepRunningSound;
    public AudioClip jeepGetOut;
    public AudioClip jeepStopEngineSound;
    AudioSource audioSource;

    public Player_Outside_Intro_Controller player_Outside_Movement;
    Background_Moving_Object_List_Controller background_Moving_Object_List_Controller;
    Player_Outside_Intro_Controller player_Outside_Intro_Controller;
    public AudioSource backgroundMusic;

    public SpriteRenderer playersSprite;

    public MainMenu_Controller mainMenu_Controller;
    public BackgroundMusic_Controller backgroundMusic_Controller;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        backgroundMusic_Controller = GameObject.Find("BackgroundMusic").GetComponent<BackgroundMusic_Controller>();
        background_Moving_Object_List_Controller = GameObject.Find("Background Moving Objects").GetComponent<Background_Moving_Object_List_Controller>();
        player_Outside_Intro_Controller = GameObject.Find("Player").GetComponent<Player_Outside_Intro_Controller>();
        playerAnimator = GameObject.Find("Player").GetComponent<Animator>();

        // The rider's separate sprite stays hidden until the get-out step enables it.
        playersSprite.enabled = false;

        rigidbody2D.velocity = new Vector2(firstMoveSpeed, 0);
        dirtParticles.Play();
        exhaustParticles.Play();
        audioSource.loop = true;
        audioSource.clip = jeepRunningSound;
        audioSource.Play();
    }

    IEnumerator ActivateJeepSequnce()
    {
        // This pauses for the duration of the jeepStartSound clip before the engine is cut.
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
        player_Outside_Intro_Controller.MovePlayer();
        StopCoroutine("ActivateJeepSequnce");
    }

    IEnumerator SlowJeepDown(bool firstStep)
    {
        // Velocity drops by firstSlowDownSpeed at each step. The 0.005 s wait usually resumes on
        // the next frame, so braking follows the frame rate. From a speed of 5 with a step of 0.1,
        // stopping takes 50 steps.
        while(rigidbody2D.velocity.x > 0)
        {
            rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x - firstSlowDownSpeed, 0);
            yield return new WaitForSeconds(.005f);
        }
        // The last subtraction can go below zero, so velocity is set to exactly zero here.
        rigidbody2D.velocity = Vector2.zero;
        // A true firstStep means the first stop before the menu appears; false means the final
        // stop at StopJeep.
        if (firstStep)
        {
            mainMenu_Controller.RevealMenu();
            backgroundMusic_Controller.StartWithRampUp(.05f);
        }
        else
        {
            StartCoroutine(ActivateJeepSequnce());
        }
        StopCoroutine("SlowJeepDown");
    }

    public void StartJeepSequence()
    {
        StartCoroutine(SlowJeepDown(true));
    }

    public void ResumeJeepSequence()
    {
        StartCoroutine(WaitResumeJeep());
        rigidbody2D.velocity = new Vector2(secondMoveSpeed, 0);
    }

    IEnumerator WaitResumeJeep()
    {
        // Spawning stops 0.7 s after the jeep sets off again, and StopSpawning also halts the
        // objects that are already moving.
        yield return new WaitForSeconds(.7f);
        background_Moving_Object_List_Controller.StopSpawning();
        StopCoroutine("WaitResumeJeep");
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "StopJeep")
        {
            backgroundMusic_Controller.StartRampDown(.01f);
            StartCoroutine(SlowJeepDown(false));
        }
    }
}
