using UnityEngine;

/// <summary>
/// The rising lava of the scene "Tower Escape". It kills the player on touch and goes back to its
/// start when the player respawns.
/// </summary>
public class EscapeRoomLavaController : MonoBehaviour
{
    public float riseSpeed = 0.5f;
    Vector3 startPosition;

    private void Awake()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        transform.Translate(Vector2.up * riseSpeed * Time.deltaTime, Space.World);
    }

    public void ResetLava()
    {
        transform.position = startPosition;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<Player_Controller>().Kill(true);
        }
    }
}
