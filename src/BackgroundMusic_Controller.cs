/*
 * Keeps one music player alive across scene loads. The first instance becomes the shared one and
 * survives loads. A later copy passes its clip to that instance if the clip differs, then destroys
 * itself. UpdateAudioClip swaps the clip and then plays it at once, ramps it in or stops. Two
 * coroutines step the volume every 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundMusic_Controller : MonoBehaviour
{
    public static BackgroundMusic_Controller instance = null; //Ensures there is only 1 Audio Manager

    #region AudioSource
    AudioSource myAudio;
    public bool playOnAwake = true;
    public float maxVolume = 1f;
    #endregion

    private void Awake()
    {
        myAudio = GetComponent<AudioSource>();

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if(instance != this)
        {
            if(instance.myAudio.clip != myAudio.clip)
            {
                // The new scene's clip starts from silence and ramps up in steps of 0.05 to a
                // ceiling of 0.69.
                instance.UpdateAudioClip(myAudio.clip, playOnAwake, true, 0.69f);
            }
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (playOnAwake)
        {
            myAudio.Play();
        }
    }


    public void UpdateAudioClip(AudioClip newAudioClip, bool playNow, bool rampUpMusic=false, float newMaxVolume=-1)
    {
        myAudio = GetComponent<AudioSource>();
        myAudio.clip = newAudioClip;
        // -1 means keep the current maxVolume.
        if(newMaxVolume != -1)
        {
            maxVolume = newMaxVolume;
        }
        if (playNow)
        {
            if (rampUpMusic)
            {
                // With maxVolume 0.69 this takes 14 steps of 0.05, about 2.8 seconds, and the last
                // step is clamped from 0.70 down to 0.69.
                StartWithRampUp(0.05f);
            }
            else
            {
                myAudio.volume = maxVolume;
                myAudio.Play();
            }
        }
        else
        {
            myAudio.Stop();
        }
    }

    public void StartWithRampUp(float RampUpSpeed)
    {
        myAudio.volume = 0;
        myAudio.Play();
        StartCoroutine(RampUpMusic(RampUpSpeed));
    }
    public void StartRampDown(float RampDownSpeed)
    {
        StartCoroutine(RampDownMusic(RampDownSpeed));
    }

    private IEnumerator RampUpMusic(float RampUpSpeed)
    {
        while (myAudio.volume < maxVolume)
        {
            // Clamps so the last step lands exactly on maxVolume and the loop ends.
            if (myAudio.volume + RampUpSpeed > maxVolume)
            {
                myAudio.volume = maxVolume;
            }
            else
            {
                myAudio.volume += RampUpSpeed;
            }
            yield return new WaitForSeconds(0.2f);
        }
        StopCoroutine(RampUpMusic(0));
    }

    private IEnumerator RampDownMusic(float RampDownSpeed)
    {
        // The source is stopped once the volume is at 0.1 or below.
        while (myAudio.volume > 0.1f)
        {
            if (myAudio.volume - RampDownSpeed > maxVolume)
            {
                myAudio.volume = 0;
            }
            else
            {
                myAudio.volume -= RampDownSpeed;
            }
            yield return new WaitForSeconds(0.2f);
        }
        myAudio.Stop();
        StopCoroutine(RampDownMusic(0));
    }

}
