using UnityEngine;

public class Background_Moving_Object_Controller : MonoBehaviour
{
    public float moveSpeed = 1f;
    public bool isMovingLeft = true;
    public float spawnHeight;

    public Background_Moving_Object_List_Controller parentController;
    Rigidbody2D rigidbody2D;

    private void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        // With isMovingLeft false, the factor -1 flips Vector2.left, so the object moves right.
        // The direction is fixed once here in Awake.
        rigidbody2D.velocity = Vector2.left * moveSpeed * (isMovingLeft? 1 : -1);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The object is removed from the spawner's list before it is destroyed, so StopSpawning
        // never reaches an object that is gone.
        if(other.name == "Background Moving Object Limit")
        {
            if(parentController != null)
            {
                parentController.RemoveFromListOfSpawnObject(gameObject);
            }
            Destroy(gameObject);
        }
    }
    public void StopMoving()
    {
        rigidbody2D.velocity = Vector3.zero;
    }
}
