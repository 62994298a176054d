using UnityEngine;

/// <summary>
/// Marks an object that kills the hero on contact, and how.
/// </summary>
public class Obstacle : MonoBehaviour
{
    public HeroDeath cause;
}
