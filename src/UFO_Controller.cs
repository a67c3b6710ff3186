using UnityEngine;

/// <summary>
/// The UFO of the end scene, hidden until ShowUFO.
/// </summary>
public class UFO_Controller : MonoBehaviour
{
    public bool ufoStarted;
    SpriteRenderer spriteRenderer;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.enabled = false;
    }

    public void ShowUFO()
    {
        ufoStarted = true;
        spriteRenderer.enabled = true;
    }
}
