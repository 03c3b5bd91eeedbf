using UnityEngine;

/// <summary>
/// Moves the player's box by the amount given, shortening the move with rays against the "Ground"
/// layer so the box stops on floors, ceilings and walls. Colliders tagged "Platform" are one-way:
/// they hold the box only when it falls onto them, and not while JumpButton.fallFromPlatform is set.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class Controller2D : MonoBehaviour
{
    // The rays start this far inside the box, so a box resting on a floor still finds it.
    const float skinWidth = .015f;
    const int rayCount = 4;

    BoxCollider2D boxCollider;
    public CollisionInfo collisions;

    void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
    }

    public void Move(Vector3 velocity)
    {
        collisions.above = false;
        collisions.below = false;

        if (velocity.x != 0)
            HorizontalCollisions(ref velocity);
        if (velocity.y != 0)
            VerticalCollisions(ref velocity);

        transform.Translate(velocity);
    }

    void HorizontalCollisions(ref Vector3 velocity)
    {
        float directionX = Mathf.Sign(velocity.x);
        float rayLength = Mathf.Abs(velocity.x) + skinWidth;
        Bounds bounds = boxCollider.bounds;
        float spacing = (bounds.size.y - 2 * skinWidth) / (rayCount - 1);

        for (int i = 0; i < rayCount; i++)
        {
            Vector2 origin = new Vector2(directionX == -1 ? bounds.min.x + skinWidth : bounds.max.x - skinWidth, bounds.min.y + skinWidth + spacing * i);
            RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.right * directionX, rayLength, LayerMask.GetMask("Ground"));

            // Platforms never block sideways.
            if (hit && hit.collider.tag != "Platform")
            {
                velocity.x = (hit.distance - skinWidth) * directionX;
                rayLength = hit.distance;
            }
        }
    }

    void VerticalCollisions(ref Vector3 velocity)
    {
        float directionY = Mathf.Sign(velocity.y);
        float rayLength = Mathf.Abs(velocity.y) + skinWidth;
        Bounds bounds = boxCollider.bounds;
        float spacing = (bounds.size.x - 2 * skinWidth) / (rayCount - 1);

        for (int i = 0; i < rayCount; i++)
        {
            Vector2 origin = new Vector2(bounds.min.x + skinWidth + spacing * i + velocity.x, directionY == -1 ? bounds.min.y + skinWidth : bounds.max.y - skinWidth);
            RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.up * directionY, rayLength, LayerMask.GetMask("Ground"));
            if (!hit)
                continue;

            // A platform holds only a box falling onto its top: not one rising through it, not one
            // whose rays start inside it, and not while dropping through.
            if (hit.collider.tag == "Platform" && (directionY == 1 || hit.distance == 0 || JumpButton.fallFromPlatform))
                continue;

            velocity.y = (hit.distance - skinWidth) * directionY;
            rayLength = hit.distance;
            collisions.below = directionY == -1;
            collisions.above = directionY == 1;
        }
    }

    public struct CollisionInfo
    {
        public bool above, below;
    }
}
