using UnityEngine;

/// <summary>
/// Input mode 1: a pointer swipe up longer than threshold jumps, one down slides.
/// </summary>
public class SwipeInput : InputController
{
    Vector3 _pressedAt;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _pressedAt = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            float distance = Input.mousePosition.y - _pressedAt.y;
            if (distance > threshold)
            {
                jumpEvent();
            }
            else if (distance < -threshold)
            {
                slideEvent();
            }
        }
    }

    public override void SetThreshold(float value)
    {
        threshold = value;
    }
}
