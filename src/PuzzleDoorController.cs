using UnityEngine;

public class PuzzleDoorController : MonoBehaviour
{
    /// <summary>
    /// The open door no longer blocks: its object is deactivated.
    /// </summary>
    public void OpenDoor()
    {
        gameObject.SetActive(false);
    }
}
