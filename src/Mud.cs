using UnityEngine;

/// <summary>
/// Mud on the ground: the hero dies when he slides on it.
/// </summary>
public class Mud : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        Hero hero = other.GetComponent<Hero>();
        if (hero)
        {
            hero.TouchedMud();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        Hero hero = other.GetComponent<Hero>();
        if (hero)
        {
            hero.StoppedTouchingMud();
        }
    }
}
