using System.Collections;
using UnityEngine;

/// <summary>
/// The jeep of the end scene, whose lights flicker off before the UFO shows.
/// </summary>
public class Jeep_Controller : MonoBehaviour
{
    public GameObject jeepLights;
    public int flickerCount = 3;
    public float flickerTime = 0.1f;

    public void FlickerLightsOff()
    {
        StartCoroutine(FlickerLights());
    }

    IEnumerator FlickerLights()
    {
        for (int i = 0; i < flickerCount; i++)
        {
            jeepLights.SetActive(false);
            yield return new WaitForSeconds(flickerTime);
            jeepLights.SetActive(true);
            yield return new WaitForSeconds(flickerTime);
        }
        // The lights are left off.
        jeepLights.SetActive(false);
    }
}
