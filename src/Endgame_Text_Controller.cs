/*
 * Plays the end credits as a chain of UI Texts: each one is faded in, held, and faded out, and the
 * next one is picked by its object name through GetCurrentText. The gold text instead counts up to
 * the stored gold total, playing a random coin sound at each step. After the last text, the UFO
 * scene is shown when all gold was found and the UFO has not started; otherwise the music fades
 * and the level changes to "Intro Outside". The chain starts from Awake when StartTextOnLoad is
 * set, or from ActivateEndgameText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class Endgame_Text_Controller : MonoBehaviour
{
    public bool StartTextOnLoad;
    public Text GoldAquired;
    public Text ShrineToAnubisText;
    public Text BraletroText;
    public Text FontText;
    public Text ThanksForPlayingText;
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

    bool BringingTextUp = true;
    bool ShowingText;
    bool BringingTextDown;
    bool WaitBetween;
    float currentTimer;

    int currentGoldCount;
    /// <summary>
    /// This is the fixed maximum shown in the counter and the threshold for setting foundAllGold.
    /// </summary>
    int totalGoldCount = 40;

    int randomGoldSoundNumber;
    public AudioClip[] goldSoundList;
    AudioSource goldSound;
    public AudioSource backgroundMusic;

    GameStats_Controller gameStats_Controller;
    Game_Manager game_Manager;
    bool foundAllGold;

    UFO_Controller ufo_Controller;
    Jeep_Controller jeep_Controller;
    private void Awake()
    {
        goldSound = GetComponent<AudioSource>();
        if (StartTextOnLoad)
            StartCoroutine(RunEndgameText(ShrineToAnubisText));
    }
    void Start()
    {
        gameStats_Controller = GameObject.Find("HUD").GetComponent<GameStats_Controller>();
        game_Manager = GameObject.Find("GameManager").GetComponent<Game_Manager>();
        ufo_Controller = GameObject.Find("UFO").GetComponent<UFO_Controller>();
        jeep_Controller = GameObject.Find("Jeep").GetComponent<Jeep_Controller>();
    }

    public void ActivateEndgameText()
    {
        StartCoroutine(RunEndgameText(ShrineToAnubisText));
    }

    IEnumerator RunEndgameText(Text currentText)
    {
        Debug.Log(currentText.name);
        while (currentText.color.a < 1)
        {
            // Alpha rises by alphaChangeFadeIn every FadeInTime seconds; with a step of 0.05 it
            // takes 20 steps to reach 1.
            currentText.color = new Color(currentText.color.r, currentText.color.g, currentText.color.b, currentText.color.a + alphaChangeFadeIn);
            yield return new WaitForSeconds(FadeInTime);
        }
        if (currentText.name != "Gold Aquired Text")
        {
            yield return new WaitForSeconds(ShowTime);
        }
        else
        {
            // Counting continues from currentGoldCount, which is only ever incremented, up to the
            // total held by the stats controller.
            while(currentGoldCount < gameStats_Controller.numberOfGold)
            {
                currentGoldCount++;
                currentText.text = "Gold Aquired " + currentGoldCount + "/" + totalGoldCount;
                // Random.Range with ints excludes the upper bound, so any clip in goldSoundList
                // can be picked.
                goldSound.clip = goldSoundList[Random.Range(0, goldSoundList.Length)];
                goldSound.Play();
                yield return new WaitForSeconds(goldCountTime);
                // Each wait is shorter than the last: with 0.5 and 0.02 the waits go 0.5, 0.48,
                // 0.46 seconds, so the count speeds up. The reduced value stays in the field.
                goldCountTime -= goldDecreaseTimeAmount;
            }
            yield return new WaitForSeconds(ShowTime);
            if (currentGoldCount >= totalGoldCount)
            {
                foundAllGold = true;
                Debug.Log("FOUND ALL GOLDS");
            }
        }

        while (currentText.color.a > 0)
        {
            currentText.color = new Color(currentText.color.r, currentText.color.g, currentText.color.b, currentText.color.a - alphaChangeFadeOut);
            yield return new WaitForSeconds(FadeOutTime);
        }
        // The next text runs in a freshly started coroutine, so each text in the chain gets its
        // own coroutine.
        if (currentText.name != "Thank You Text")
        {
            StartCoroutine(RunEndgameText(GetCurrentText(currentText)));
        }
        else if(foundAllGold && !ufo_Controller.ufoStarted)
        {
            StartCoroutine("FadeOutBackgroundMusic");
            jeep_Controller.FlickerLightsOff();
            yield return new WaitForSeconds(ufoShowPauseTime);
            ufo_Controller.ShowUFO();
            StopCoroutine("RunEndgameText");
        }
        else
        {
            StartCoroutine("FadeOutBackgroundMusic");
            game_Manager.GoToLevel("Intro Outside");
            StopCoroutine("RunEndgameText");
        }

    }
    IEnumerator FadeOutBackgroundMusic()
    {
        while (backgroundMusic.volume > 0)
        {
            // Volume drops every 0.05 s; with a step of 0.01 from full volume this takes about 100
            // steps, roughly five seconds. AudioSource clamps volume at 0, which ends the loop.
            backgroundMusic.volume -= backgroundMusicChange;
            yield return new WaitForSeconds(0.05f);
        }
        backgroundMusic.Stop();
    }
    private Text GetCurrentText(Text currentText)
    {
        switch (currentText.name)
        {
            case "Shrine To Anubis Text":
                return BraletroText;
            case "Morgan T. Text":
                return FontText;
            case "Font Text":
                return GoldAquired;
            case "Gold Aquired Text":
                return ThanksForPlayingText;
        }
        // An unknown name logs an error and returns the first text, which restarts the chain from
        // the beginning.
        Debug.LogError("TEXT NOT FOUND");
        return ShrineToAnubisText;
    }
}
