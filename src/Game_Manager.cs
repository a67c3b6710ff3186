using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Controls the game: the pause menu (ESC), freezing the player, where the player respawns and
/// the loading of levels.
/// </summary>
public class Game_Manager : MonoBehaviour
{
    public bool menuOpen;                 // While set the player's input is ignored
    public bool freezePlayer;             // While set the player cannot move
    public bool respawnAtStart = true;    // Respawn at the start location, else at the respawn location
    public Transform startLocation;
    public Vector2 startOffset;
    public Transform respawnLocation;
    public Vector2 respawnOffset;
    public ScreenFade_Controller screenFade_Controller;

    bool waitingForFadeToDissapear;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            menuOpen = !menuOpen;
        }

        // The frozen player is let go once the screen fade has stopped transitioning.
        if (waitingForFadeToDissapear && !screenFade_Controller.screenTransitioning)
        {
            waitingForFadeToDissapear = false;
            freezePlayer = false;
        }
    }

    public void SetWaitingForFadeToDissapear(bool waiting)
    {
        waitingForFadeToDissapear = waiting;
    }

    public void GoToLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }
}
