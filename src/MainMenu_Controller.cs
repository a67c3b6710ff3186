using UnityEngine;

/// <summary>
/// The main menu, revealed once the jeep has stopped. Submit hides it and the jeep drives on,
/// which starts the game.
/// </summary>
public class MainMenu_Controller : MonoBehaviour
{
    public GameObject mainMenu;
    public Note_From_Developer_Controller note_From_Developer_Controller;
    public Jeep_Intro_Controller jeep_Intro_Controller;

    public void RevealMenu()
    {
        mainMenu.SetActive(true);
    }

    void Update()
    {
        // While the developer note is open the menu does not start the game.
        if (mainMenu.activeSelf && !note_From_Developer_Controller.menuDisabled && Input.GetButtonDown("Submit"))
        {
            mainMenu.SetActive(false);
            jeep_Intro_Controller.ResumeJeepSequence();
        }
    }
}
