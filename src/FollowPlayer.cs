using System;
using UnityEngine;

/// <summary>
/// Keeps the camera on the target's x, lagging by a damping time, and shakes it on request.
/// </summary>
public class FollowPlayer : MonoBehaviour
{
    public Transform target;
    public float offsetX;
    public float dampTime = 0.3f;
    // How fast, in seconds per second, the damping time moves towards the one asked for.
    public float dampChangeRate = 0.5f;
    public float shakeDuration = 0.3f;
    public float shakeAmount = 0.2f;

    float _targetDampTime;
    float _shakeTimeLeft;
    float _baseY;

    void Awake()
    {
        _targetDampTime = dampTime;
        _baseY = transform.position.y;
    }

    void LateUpdate()
    {
        float change = dampChangeRate * Time.deltaTime;
        dampTime = Math.Clamp(_targetDampTime, dampTime - change, dampTime + change);

        Vector3 pos = transform.position;
        float follow = dampTime > 0 ? Math.Min(1f, Time.deltaTime / dampTime) : 1f;
        float x = pos.x + (target.position.x + offsetX - pos.x) * follow;
        float y = _baseY;
        if (_shakeTimeLeft > 0)
        {
            _shakeTimeLeft -= Time.deltaTime;
            y += UnityEngine.Random.Range(-shakeAmount, shakeAmount);
        }
        transform.position = new Vector3(x, y, pos.z);
    }

    public void EvolveDampTimeTo(float time)
    {
        _targetDampTime = time;
    }

    public void StartShake()
    {
        _shakeTimeLeft = shakeDuration;
    }
}
