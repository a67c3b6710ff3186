using UnityEngine;

public class Sprite_Controller : MonoBehaviour
{
    bool flickerSprite;
    float tempFlickerTimer;
    /// <summary>
    /// A value serialized in the Inspector overrides this 0.1 second initializer.
    /// </summary>
    public float timerPerFlicker = 0.1f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (flickerSprite)
        {

        }
    }

    public void turnOnFlicker()
    {

    }

    public void turnOffFlicker()
    {

    }
}
