using Cinemachine;
using UnityEngine;

public class CameraBounds_Controller : MonoBehaviour
{
    public PolygonCollider2D[] CameraBoundList;
    private int currentCameraBound;
    public CinemachineConfiner cinemachineConfiner;

    public void SetCameraBound(int newCameraBound)
    {
        // An index past the end logs an error and leaves the current bound active.
        if (newCameraBound >= CameraBoundList.Length)
        {
            Debug.LogError("New Camera Bound outside of length");
            return;
        }

        // The old bound is disabled before the new one is enabled, so passing the current index
        // leaves it enabled.
        CameraBoundList[currentCameraBound].enabled = false;
        CameraBoundList[newCameraBound].enabled = true;
        currentCameraBound = newCameraBound;
        cinemachineConfiner.m_BoundingShape2D = CameraBoundList[currentCameraBound];
        // The confiner caches its shape, so the cache is cleared after swapping.
        cinemachineConfiner.InvalidatePathCache();
    }
}
