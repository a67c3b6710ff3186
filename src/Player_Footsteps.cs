using UnityEngine;

public class Player_Footsteps : MonoBehaviour
{
    #region Audio and Audio Clips
    public AudioClip[] footSteps;
    private int currentClipID;
    private AudioSource audioSource;
    #endregion

    #region Other Scripts / Components
    private bool isOutside;
    PlayerPlatformerController playerPlatformerController;
    private float previousX;
    /// <summary>
    /// This field hides Component.transform and is filled in Awake.
    /// </summary>
    Transform transform;
    #endregion

    // Awake is called before the game loads/first frame update
    private void Awake()
    {
        audioSource = GetComponent<AudioSource>(); //Get the AudioSource Component
        transform = GetComponent<Transform>(); //Get the Transform Component
    }

    // Start is called before the first frame update
    void Start()
    {
        playerPlatformerController = GetComponent<PlayerPlatformerController>(); //If this script is attached to the player, then this is if the player is outside -> please use the Footstep:Normal
        // Without a PlayerPlatformerController the object counts as outside, so PlayFootStep never
        // plays and never touches the missing controller.
        if (playerPlatformerController == null) //If this script is attached to the player, then this is if the player is not outside -> please use the Footstep:SFX
        {
            isOutside = true;
        }
    }
    #region On Footstep
    public void PlayFootStep()
    {
        if (!isOutside)
        {
            if (playerPlatformerController.isGrounded) //only play footstep when hitting the ground
            {
                // The int overload of Random.Range excludes the max, so any index from 0 to Length
                // - 1 can come up. An empty footSteps array fails on the lookup.
                currentClipID = Random.Range(0, footSteps.Length);
                audioSource.clip = footSteps[currentClipID];
                audioSource.Play();
            }
        }
    }
    #endregion
}
