using UnityEngine;

public class Sprite_Controller : MonoBehaviour
{
    bool flickerSprite;
    float tempFlickerTimer;
    /// <summary>
    /// A value serialized in the Inspector overrides this 0.1 second initializer.
    /// </summary>
    public float timerPerFlicker = 0.1f;
    SpriteRenderer spriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (flickerSprite)
        {
            // The sprite is hidden and shown in turn, once every timerPerFlicker seconds.
            tempFlickerTimer -= Time.deltaTime;
            if (tempFlickerTimer <= 0)
            {
                tempFlickerTimer = timerPerFlicker;
                spriteRenderer.enabled = !spriteRenderer.enabled;
            }
        }
    }

    public void turnOnFlicker()
    {
        flickerSprite = true;
        tempFlickerTimer = timerPerFlicker;
        spriteRenderer.enabled = false;
    }

    public void turnOffFlicker()
    {
        flickerSprite = false;
        spriteRenderer.enabled = true;
    }
}
