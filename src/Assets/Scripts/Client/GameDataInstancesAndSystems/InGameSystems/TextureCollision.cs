/*
 * Limits movement to the areas marked in a collision texture stretched over this object's
 * transform, centered on its position and sized by localScale. ClampMovementToMap tests x and y on
 * their own: a step along one axis is undone when the texel under it has alpha at or below 0.8, so
 * blocked motion can still slide along the other axis.
 */
using UnityEngine;

public class TextureCollision : MonoBehaviour
{
    public Texture2D CollisionData;

    private Color[] Pixels;

    // Use this for initialization
    void Start()
    {
        Pixels = CollisionData.GetPixels();
    }

    // Update is called once per frame
    void Update()
    {
    }

    Vector2 MoveHorizontally(Vector2 position, Vector2 previousPosition)
    {
        float oldLeft = (transform.position.x - transform.localScale.x / 2.0f);
        float oldBottom = (transform.position.y - transform.localScale.y / 2.0f);

        float width = transform.localScale.x;
        // Example: position (0, 0), scale 10 and x 2 give u 0.7, which on a 64-wide texture reads
        // column 44. Points outside the rectangle are clamped to its edge.
        float u = (position.x - oldLeft) / width;
        u = Mathf.Clamp(u, 0.0f, 1.0f);

        float height = transform.localScale.y;
        float v = (previousPosition.y - oldBottom) / height;
        v = Mathf.Clamp(v, 0.0f, 1.0f);

        Color pixel = CollisionData.GetPixel((int) (CollisionData.width * u), (int) (CollisionData.height * v));
        if (pixel.a <= 0.8f)
        {
            position.x = previousPosition.x;
        }

        return new Vector2(position.x, position.y);
    }

    /// <summary>
    /// Mirrors MoveHorizontally, sampling at the previous x and the new y.
    /// </summary>
    Vector2 MoveVertical(Vector2 position, Vector2 previousPosition)
    {
        float oldLeft = (transform.position.x - transform.localScale.x / 2.0f);
        float oldBottom = (transform.position.y - transform.localScale.y / 2.0f);

        float width = transform.localScale.x;
        float u = (previousPosition.x - oldLeft) / width;
        u = Mathf.Clamp(u, 0.0f, 1.0f);

        float height = transform.localScale.y;
        float v = (position.y - oldBottom) / height;
        v = Mathf.Clamp(v, 0.0f, 1.0f);

        Color pixel = CollisionData.GetPixel((int) (CollisionData.width * u), (int) (CollisionData.height * v));
        if (pixel.a <= 0.8f)
        {
            position.y = previousPosition.y;
        }

        return new Vector2(position.x, position.y);
    }

    public Vector2 ClampMovementToMap(Vector2 position, Vector2 previousPosition)
    {
        position = MoveHorizontally(position, previousPosition);
        position = MoveVertical(position, previousPosition);
        return position;
    }
}
