/*
 * Keeps a hazard at rest until a Player-tagged collider enters its trigger. It then starts its
 * engine sound and pushes the hazard with a constant horizontal force every physics step; the
 * moving flag is never cleared.
 */
using UnityEngine;

/// <summary>
/// Hazard which starts driving once the player enters its trigger
/// </summary>

public class RCCar : MonoBehaviour
{

    public float speed;
    private Rigidbody2D _body;
    private bool moveHazard = false;
    private AudioSource engineSound;
    private Hero cody;

    // Use this for initialization
    void Start()
    {
        _body = GetComponent<Rigidbody2D>();
        engineSound = GetComponent<AudioSource>();
        engineSound.volume = 0.6f;
        cody = Logic.GetInstance().hero;
    }

    void Update()
    {
        if (Logic.GetInstance().isPaused)
        {
            return;
        }

        if (moveHazard)
        {
            // Volume falls by 0.4 per second once the hero is to the right of the car, and rises
            // by 0.1 per second otherwise; the engine sound stops when the hero dies.
            if(cody.transform.position.x > transform.position.x)
            {
                fadeOut();
            }
            else
            {
                fadeIn();
            }
            if (cody.IsDead())
            {
                engineSound.Stop();
            }
        }

    }


    void FixedUpdate()
    {
        // Pausing halts the force as well as the sound changes.
        if (Logic.GetInstance().isPaused)
        {
            return;
        }
        if (moveHazard)
        {
            _body.AddForce(new Vector2(speed, 0));
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            moveHazard = true;
            SoundManager.GetInstance().PlayAudioSource(engineSound); 
        }
    }

    void fadeIn()
    {
        engineSound.volume += 0.1f * Time.deltaTime;
    }

    void fadeOut()
    {
        engineSound.volume -= 0.4f * Time.deltaTime;
    }



}
