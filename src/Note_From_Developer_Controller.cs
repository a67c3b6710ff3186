/*
 * Slides a note panel between two heights. ToggleDeveloperNote picks the direction and sets
 * noteMoving, and FixedUpdate moves noteContainerTransform in world space until it passes the
 * target y, then clears noteMoving. menuDisabled is raised when opening starts and cleared only
 * once closing has finished.
 */
using UnityEngine;

public class Note_From_Developer_Controller : MonoBehaviour
{
    public float noteCloseSpeed;
    public float noteOpenSpeed;
    public float heartCloseSpeed;
    public float heartOpenSpeed;

    public bool noteClosed = true;
    public bool openMenu;
    public bool closeMenu;
    public bool noteMoving;
    public bool menuDisabled;
    public Vector2 noteHiddenPoint;
    public Vector2 noteDisplayPoint;
    public Transform noteContainerTransform;

    private void Awake()
    {
    }

    private void FixedUpdate()
    {
        if (noteMoving)
        {
            if (openMenu)
            {
                // Comparing with <= rather than == stops the slide even when a step overshoots the
                // display point.
                if(noteContainerTransform.position.y <= noteDisplayPoint.y)
                {
                    noteMoving = false;
                    return;
                }
                else
                {
                    // Time.deltaTime inside FixedUpdate gives the fixed timestep, so speed is in
                    // world units per second.
                    noteContainerTransform.Translate(Vector2.down* Time.deltaTime * noteOpenSpeed, Space.World);
                }
            }
            else if (closeMenu)
            {
                if (noteContainerTransform.position.y >= noteHiddenPoint.y)
                {
                    noteMoving = false;
                    menuDisabled = false;
                    return;
                }
                else
                {
                    noteContainerTransform.Translate(Vector2.up * Time.deltaTime * noteCloseSpeed, Space.World);
                }
            }

        }
    }

    public void ToggleDeveloperNote(UnityEngine.UI.Text developerArrowText)
    {
        // Presses made during a slide are ignored, so the direction cannot change partway through.
        if (!noteMoving)
        {
            if (openMenu)
            {
                openMenu = false;
                closeMenu = true;
                developerArrowText.color = new Color(developerArrowText.color.r, developerArrowText.color.g, developerArrowText.color.b, 100f);
            }
            else
            {
                menuDisabled = true;
                openMenu = true;
                closeMenu = false;
                // The arrow text is hidden while the note is open and shown again when closing
                // starts.
                developerArrowText.color = new Color(developerArrowText.color.r, developerArrowText.color.g, developerArrowText.color.b, 0f);
            }
            noteMoving = true;
        }
    }
}
