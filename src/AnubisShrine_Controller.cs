/*
 * Opens the shrine when called, which Gold_Trigger does when the player arrives. It starts a
 * screen fade and freezes the player, plays both audio sources, swaps the closed shrine object for
 * the open one, shows the fires and moves the camera to bound index 1.
 */
using UnityEngine;

public class AnubisShrine_Controller : MonoBehaviour
{
    public GameObject ShrineClosed;
    public GameObject ShrineOpen;

    public AudioSource myAudioSource1;
    public AudioSource myAudioSource2;

    public CameraBounds_Controller cameraBounds_Controller;
    public ScreenFade_Controller screenFade;
    public float screenFadeValue;
    public float screenShowValue = 1;
    public Game_Manager gameManager;

    public GameObject FiresContainer;

    private bool shrineOpened = false;
    Coroutine coroutine;

    private void Awake()
    {
        
    }
    public void OpenShrine()
    {
        screenFade.ShowHideFade(true, false, 1, 1, 0.0075f, 0);
        gameManager.SetWaitingForFadeToDissapear(true);
        gameManager.freezePlayer = true;

        myAudioSource1.Play();
        myAudioSource2.Play();

        ShrineClosed.SetActive(false);
        ShrineOpen.SetActive(true);
        FiresContainer.SetActive(true);
        cameraBounds_Controller.SetCameraBound(1);
    }
}
