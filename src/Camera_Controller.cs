using UnityEngine;

/// <summary>
/// Follows the target every frame at a whole-unit offset. The camera keeps its own z, so it stays
/// at the same depth.
/// </summary>
public class Camera_Controller : MonoBehaviour
{
    #region Camera and Player Target
    public Transform target;
    private Transform myTransform;
    #endregion

    #region Public Offsets
    public int xOffset;
    public int yOffset;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        myTransform = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        //Just follow the player
        myTransform.position = new Vector3(target.position.x + xOffset, target.position.y + yOffset, myTransform.position.z);
    }
}
