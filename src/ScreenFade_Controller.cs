/*
 * Fades a UI Image overlay in and out by stepping its alpha inside coroutines, waiting between
 * steps. Start reveals the screen from the image's current alpha toward clear. FadeScreen fades up
 * to opaque, and ShowHideFade chains a fade up with a reveal, where each half is either stepped or
 * immediate. All three raise screenTransitioning at the start and lower it at the end so callers
 * can poll it, and ScreenShow also lowers it early once alpha reaches fadeControlLevel. Nothing
 * stops a running coroutine before another starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFade_Controller : MonoBehaviour
{
    public float screenFadeTime;
    public float screenShowTime;
    public float alphaChangeValue;

    private Image fadeImage;

    public bool screenTransitioning = true;

    public float fadeControlLevel = 0.3f;

    private void Awake()
    {
        // This Image is the overlay whose alpha every coroutine writes.
        fadeImage = GetComponent<Image>();
    }
    void Start()
    {
        StartCoroutine(ScreenShow());
    }

    private IEnumerator ScreenShow()
    {
        screenTransitioning = true;

        // Example: from alpha 1 with alphaChangeValue 0.25, this sets 1, 0.75, 0.5 and 0.25, and
        // with fadeControlLevel 0.3 it clears screenTransitioning at 0.25. alphaChangeValue must
        // be positive or the loop never ends.
        for (float i = fadeImage.color.a; i > 0; i -= alphaChangeValue)
        {
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, i);

            if (i <= fadeControlLevel)
            {
                screenTransitioning = false;
            }

            yield return new WaitForSeconds(screenShowTime);
        }
        // Also when the overlay started clear or a step jumped past fadeControlLevel.
        screenTransitioning = false;
    }

    private IEnumerator ScreenFade()
    {
        screenTransitioning = true;

        // Each step waits screenFadeTime, so a full fade takes about 1/alphaChangeValue waits.
        for (float i = 0; i < 1; i += alphaChangeValue)
        {
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, i);
            yield return new WaitForSeconds(screenFadeTime);
        }
        // The last step stops short of 1, so the screen is made fully opaque here.
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 1);
        screenTransitioning = false;
    }

    public void FadeScreen()
    {
        StartCoroutine(ScreenFade());
    }

    public void ShowHideFade(bool ImmediateFade, bool ImmediateShow, float preAlpha, float preScreenFadeTime, float postAlpha, float postScreenShowTime)
    {
        StartCoroutine(ShowHideFadeCoroutine(ImmediateFade, ImmediateShow, preAlpha, preScreenFadeTime, postAlpha, postScreenShowTime));
    }

    private IEnumerator ShowHideFadeCoroutine(bool ImmediateFade, bool ImmediateShow, float preAlpha, float preScreenFadeTime, float postAlpha, float postScreenShowTime)
    {
        screenTransitioning = true;
        bool isFading = true;

        if (ImmediateFade)
        {
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 1);
            // Even an immediate fade holds for one preScreenFadeTime wait before the reveal.
            yield return new WaitForSeconds(preScreenFadeTime);
        } else
        {
            for (float i = 0; i < 1; i += preAlpha)
            {
                fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, i);
                yield return new WaitForSeconds(preScreenFadeTime);
            }
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 1);
        }

        if (ImmediateShow)
        {
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 0);
            yield return new WaitForSeconds(postScreenShowTime);
        } else
        {
            // This starts from the alpha the first half left, which is 1 in both branches.
            for (float i = fadeImage.color.a; i > 0; i -= postAlpha)
            {
                fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, i);

                if (i <= fadeControlLevel)
                {
                    isFading = false;
                }

                yield return new WaitForSeconds(postScreenShowTime);
            }
        }

        screenTransitioning = false;
    }

    public void SetAlphaChangeValue(float newValue)
    {
        alphaChangeValue = newValue;
    }
    public void SetScreenFadeTime(float newValue)
    {
        screenFadeTime = newValue;
    }
    public void SetScreenShowTime(float newValue)
    {
        screenShowTime = newValue;
    }
}
