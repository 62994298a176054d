using UnityEngine;

public static class CameraUtils
{
    /// <summary>
    /// The main camera's view in world space (no depth).
    /// </summary>
    public static Bounds OrthographicBounds()
    {
        Camera camera = Camera.main;
        float height = camera.orthographicSize * 2;
        return new Bounds(camera.transform.position, new Vector3(height * camera.aspect, height, 0));
    }

    public static bool IsVisible2D(Collider2D collider)
    {
        Bounds view = OrthographicBounds();
        Bounds b = collider.bounds;
        return b.max.x >= view.min.x && b.min.x <= view.max.x && b.max.y >= view.min.y && b.min.y <= view.max.y;
    }

    /// <summary>
    /// True when any one of the colliders is in view.
    /// </summary>
    public static bool IsVisible2D(Collider2D[] colliders)
    {
        foreach (Collider2D collider in colliders)
        {
            if (IsVisible2D(collider))
            {
                return true;
            }
        }
        return false;
    }
}
