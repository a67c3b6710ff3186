/*
 * Moves the object sideways by xSpeed every physics step and bobs it around its starting height.
 * It reverses direction once it leaves a range measured from its starting x.
 */
using UnityEngine;

public class Anubis_Controller_Room_1 : MonoBehaviour
{
    Vector2 startingPosition;
    public float xSpeed;
    public float xMin;
    public float xMax;
    public float movementYChange = 1;
    public float changeMin;
    public float changeMax;
    float currentTimeChange;

    void Start()
    {
        startingPosition = transform.position;
    }

    void FixedUpdate()
    {
        currentTimeChange = Mathf.Sin(Time.fixedTime);

        transform.position = new Vector3(transform.position.x + xSpeed, startingPosition.y + (currentTimeChange * movementYChange), transform.position.z);

        // With start x 5, xMin -2 and xMax 3, the direction flips outside 3 to 8.
        if (transform.position.x > startingPosition.x + xMax || transform.position.x < startingPosition.x + xMin)
        {
            xSpeed *= -1;
        }
    }
}
