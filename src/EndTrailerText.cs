/*
 * Fades UI texts in and out through one coroutine that runs ShrineToAnubisText, BraletroText and
 * then ReleaseText. The sequence starts from Awake when StartTextOnLoad is set, on the first K key
 * press, or on each call to ActivateEndgameText. Start finds the HUD and GameManager and sets the
 * HUD's gold total. Each fade changes alpha by a fixed step and then waits a fixed time, so a fade
 * lasts about (1 / step) × wait seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndTrailerText : MonoBehaviour {

    public bool StartTextOnLoad;
    public Text GoldAquired;
    public Text ShrineToAnubisText;
    public Text toText;
    public Text BraletroText;
    public Text ReleaseText;

    public float FadeInTime;
    public float ShowTime;
    public float FadeOutTime;
    public float WaitBetweenTime;

    public float alphaChangeFadeIn;
    public float alphaChangeFadeOut;

    public float goldCountTime;
    public float goldDecreaseTimeAmount;

    public float ufoShowPauseTime;

    public float backgroundMusicChange;

    private GameStats_Controller gameStats_Controller;

    private bool ShowingText;
    private bool BringingTextDown;
    private bool WaitBetween;
    private bool BringingTextUp = true;

    private float currentTimer;
    private int currentGoldCount;

    // Gold Sound Effects
    private int randomGoldSoundNumber;
    public AudioClip[] goldSoundList;
    private AudioSource goldSound;

    private int totalGoldCount = 40;

    public AudioSource backgroundMusic;
    private Game_Manager game_Manager;

    private bool foundAllGold;

    private UFO_Controller ufo_Controller;

    private Jeep_Controller jeep_Controller;

    private void Awake() {
        goldSound = GetComponent<AudioSource>();

        // This start happens before Start has looked up the HUD, but the coroutine only touches
        // the Text fields, so it does not need those lookups.
        if(StartTextOnLoad) {
            StartCoroutine(RunEndgameText(ShrineToAnubisText));
        }
    }

    private void Start () {
        gameStats_Controller = GameObject.Find("HUD").GetComponent<GameStats_Controller>();
        game_Manager = GameObject.Find("GameManager").GetComponent<Game_Manager>();
        // Forces the stored gold total to totalGoldCount, the same figure that AddGold treats as
        // all gold.
        gameStats_Controller.numberOfGold = totalGoldCount;
    }

    private bool textStarted;

    private void Update() {
        // textStarted makes the key work only once, but ActivateEndgameText has no such guard, so
        // each direct call starts another run over the same texts.
        if(!textStarted && Input.GetKeyDown(KeyCode.K)) {
            textStarted = true;
            ActivateEndgameText();
        }
    }

    public void ActivateEndgameText() {
        StartCoroutine(RunEndgameText(ShrineToAnubisText));
    }

    /// <summary>
    /// Runs the texts in a fixed order: ShrineToAnubisText (together with toText), then
    /// BraletroText, then ReleaseText. Each is faded in, held for ShowTime, then faded out.
    /// </summary>
    IEnumerator RunEndgameText(Text currentText) {
        Debug.Log(currentText.name);
        // The loop ends once alpha reaches or passes 1; for example, from 0 with alphaChangeFadeIn
        // 0.25 it takes 4 steps, or 4 × FadeInTime seconds. A step of 0 never ends the loop.
        while(currentText.color.a < 1) {
            if(currentText == ShrineToAnubisText) {
                // toText is given ShrineToAnubisText's RGB and its next alpha, so the two fade
                // together and toText's own colour is replaced.
                toText.color = new Color(currentText.color.r, currentText.color.g, currentText.color.b, currentText.color.a + alphaChangeFadeIn);
            }
            currentText.color = new Color(currentText.color.r, currentText.color.g, currentText.color.b, currentText.color.a + alphaChangeFadeIn);
            yield return new WaitForSeconds(FadeInTime);
        }

        yield return new WaitForSeconds(ShowTime);

        // This loop mirrors the fade-in, stopping once alpha is at or below 0.
        while(currentText.color.a > 0) {
            if(currentText == ShrineToAnubisText) {
                toText.color = new Color(currentText.color.r, currentText.color.g, currentText.color.b, currentText.color.a - alphaChangeFadeOut);
            }
            currentText.color = new Color(currentText.color.r, currentText.color.g, currentText.color.b, currentText.color.a - alphaChangeFadeOut);
            yield return new WaitForSeconds(FadeOutTime);
        }

        // The parameter is overwritten here, so the later stages are fixed whatever text was
        // passed in, and only the first stage pairs with toText.
        currentText = BraletroText;
        Debug.Log(currentText.name);

        while(currentText.color.a < 1) {
            currentText.color = new Color(currentText.color.r, currentText.color.g, currentText.color.b, currentText.color.a + alphaChangeFadeIn);
            yield return new WaitForSeconds(FadeInTime);
        }

        yield return new WaitForSeconds(ShowTime);

        while(currentText.color.a > 0) {
            currentText.color = new Color(currentText.color.r, currentText.color.g, currentText.color.b, currentText.color.a - alphaChangeFadeOut);
            yield return new WaitForSeconds(FadeOutTime);
        }

        currentText = ReleaseText;
        Debug.Log(currentText.name);

        while(currentText.color.a < 1) {
            currentText.color = new Color(currentText.color.r, currentText.color.g, currentText.color.b, currentText.color.a + alphaChangeFadeIn);
            yield return new WaitForSeconds(FadeInTime);
        }

        yield return new WaitForSeconds(ShowTime);

        while(currentText.color.a > 0) {
            currentText.color = new Color(currentText.color.r, currentText.color.g, currentText.color.b, currentText.color.a - alphaChangeFadeOut);
            yield return new WaitForSeconds(FadeOutTime);
        }
    }

    /// <summary>
    /// Lowers the volume by backgroundMusicChange every 0.05 s and then stops playback; for
    /// example, volume 1 with a step of 0.1 takes 10 steps, about 0.5 s.
    /// </summary>
    IEnumerator FadeOutBackgroundMusic() {
        while(backgroundMusic.volume > 0) {
            backgroundMusic.volume -= backgroundMusicChange;
            yield return new WaitForSeconds(0.05f);
        }

        backgroundMusic.Stop();
    }

    /// <summary>
    /// Maps a text's GameObject name to the next text. Any other name, including GoldAquired's,
    /// logs an error and falls back to ShrineToAnubisText.
    /// </summary>
    private Text GetCurrentText(Text currentText) {
        switch(currentText.name) {
            case "Shrine To Anubis Text": 
                return BraletroText;
            case "Braletro Text":
                return GoldAquired;
            default:
                Debug.LogError("TEXT NOT FOUND");
                break;
        }

        return ShrineToAnubisText;
    }
}
