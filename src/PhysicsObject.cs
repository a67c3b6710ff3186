using UnityEngine;

/// <summary>
/// Base of the characters that walk on solid colliders: gravity, the ground check and a kinematic
/// move that stops at solid colliders. Subclasses set targetVelocity in ComputeVelocity, or in an
/// Update of their own.
/// </summary>
public class PhysicsObject : MonoBehaviour
{
    public float gravityModifier = 1f;

    protected Vector2 targetVelocity;     // The wanted horizontal speed
    protected bool grounded;              // Set while standing on a solid collider
    protected Vector2 velocity;
    protected float shellRadius = 0.01f;  // Gap kept to solid colliders, also a dead zone for input
    protected Rigidbody2D rb2d;

    ContactFilter2D contactFilter;
    RaycastHit2D[] hitBuffer = new RaycastHit2D[16];

    // Subclasses hide Awake and Start, so nothing here depends on them.
    void Update()
    {
        targetVelocity = Vector2.zero;
        ComputeVelocity();
    }

    protected virtual void ComputeVelocity()
    {
    }

    void FixedUpdate()
    {
        if (rb2d == null)
        {
            rb2d = GetComponent<Rigidbody2D>();
        }
        velocity += gravityModifier * Physics2D.gravity * Time.deltaTime;
        velocity.x = targetVelocity.x;
        grounded = false;

        Vector2 deltaPosition = velocity * Time.deltaTime;
        Movement(new Vector2(deltaPosition.x, 0));
        Movement(new Vector2(0, deltaPosition.y));
    }

    void Movement(Vector2 move)
    {
        float distance = move.magnitude;
        if (distance == 0)
        {
            return;
        }
        int count = rb2d.Cast(move, contactFilter, hitBuffer, distance + shellRadius);
        for (int i = 0; i < count; i++)
        {
            Vector2 normal = hitBuffer[i].normal;
            // Ground under the object stops the fall, a ceiling the rise, a wall the walk.
            if (normal.y > 0)
            {
                grounded = true;
            }
            if (Vector2.Dot(velocity, normal) < 0)
            {
                velocity -= Vector2.Dot(velocity, normal) * normal;
            }
            distance = Mathf.Min(distance, hitBuffer[i].distance - shellRadius);
        }
        rb2d.position = rb2d.position + move.normalized * distance;
    }
}
