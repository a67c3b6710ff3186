/*
 * When AnbuisDeathTrigger is called, sets camera bound 1 and opens the puzzle door.
 */
using UnityEngine;

public class Anubis_Death_Trigger_Room_3 : MonoBehaviour
{
    public PuzzleDoorController puzzleDoorController;
    public CameraBounds_Controller cameraBounds_Controller;

    public void AnbuisDeathTrigger()
    {
        cameraBounds_Controller.SetCameraBound(1);

        puzzleDoorController.OpenDoor();
    }
}
