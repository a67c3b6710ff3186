using Cinemachine;
using UnityEngine;

public class Camera_Size_Controller : MonoBehaviour
{
    public CinemachineVirtualCamera cinemachineVirtualCamera;

    public Vector2 pointAPos;
    public Vector2 pointBPos;
    private float pointASize;
    private float pointBSize;

    // Start is called before the first frame update
    void Start()
    {
        // Orthographic size is half the visible height in world units, so 2 shows 4 units
        // vertically.
        cinemachineVirtualCamera.m_Lens.OrthographicSize = 2;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
