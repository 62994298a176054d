using UnityEngine;

/// <summary>
/// Where x positions stand against the main camera's view.
/// </summary>
public static class CameraInfo
{
    public static Camera cam
    {
        get { return Camera.main; }
    }

    public static bool IsXToTheLeft(float x)
    {
        return x < CameraUtils.OrthographicBounds().min.x;
    }

    public static bool IsXVisible(float x)
    {
        Bounds view = CameraUtils.OrthographicBounds();
        return x >= view.min.x && x <= view.max.x;
    }
}
