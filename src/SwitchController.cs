/*
 * Makes a one-shot floor switch: when the player touches it, it shows the clicked sprite, disables
 * its collider and reports its switchNumber to the parent puzzle controller, which can later call
 * ResetSwitch to re-arm it.
 */
using UnityEngine;

public class SwitchController : MonoBehaviour
{
    private SwitchPuzzleController switchPuzzleController;
    public int switchNumber;
    public Sprite spriteSwitchClicked;
    public Sprite spriteSwitchNotClicked;
    private SpriteRenderer spriteRenderer;
    private bool switchIsClicked = false;
    private BoxCollider2D boxCollider2D;
    
    private void Awake() {
        boxCollider2D = GetComponent<BoxCollider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Assumes the switch is a direct child of the puzzle object.
        switchPuzzleController = transform.parent.GetComponent<SwitchPuzzleController>();
    }

    public void SwitchPressed()
    {
        switchIsClicked = true;
        // With the collider off, no further trigger events reach this switch until ResetSwitch
        // turns it back on.
        boxCollider2D.enabled = false;
        spriteRenderer.sprite = spriteSwitchClicked;
        switchPuzzleController.SwitchPressed(switchNumber);
    }

    public void ResetSwitch()
    {
        switchIsClicked = false;
        spriteRenderer.sprite = spriteSwitchNotClicked;
        boxCollider2D.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (!switchIsClicked && other.tag == "Player")
        {
            SwitchPressed();
        }
    }
}
