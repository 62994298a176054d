using UnityEngine;

/// <summary>
/// Launches the hero who reaches it into his high jump.
/// </summary>
public class Trampoline : MonoBehaviour
{
    public Vector2 force;

    void OnTriggerEnter2D(Collider2D other)
    {
        Hero hero = other.GetComponent<Hero>();
        if (hero)
        {
            hero.TrampolineJump(force);
        }
    }
}
