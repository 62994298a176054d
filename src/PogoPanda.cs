using UnityEngine;

/// <summary>
/// Enemy which come from top to bottom - like a spring
/// </summary>

public class PogoPanda : MonoBehaviour
{
	
	public float force; // force with which the enemy start to move down and push the character up
	public float intervalMin; // minimum period of time when the enemy attacks
	public float intervalMax; // maximum period of time when the enemy attacks
	public float horizontalForce;
	
	private Rigidbody2D _body; // the rigidbody component of this enemy
	private Vector2 _forceVector; // the direction of the force (physics of a 2D object)
	private Animator _anim; // the animator component of this enemy - used to switch through animations
	private float interval; 
	private AudioSource _pogoSound;
    private Hero hero;
	
	
	// Use this for initialization
	void Start ()
	{
		// Getting the reference to some components
		_body = GetComponent<Rigidbody2D>();
		_anim = GetComponent<Animator>();
        _pogoSound = GetComponent<AudioSource>();
		_pogoSound.volume = 0.5f;
        
		// The interval is chosen once, so each panda jumps at a fixed rhythm.
		interval = Random.Range(intervalMin, intervalMax);
		

        // Invoke uses scaled time, so jumps keep the timescale's pace.
        Invoke("Jump", interval);

        hero = Logic.GetInstance().hero;

	}
	
	// The main process of "jumping", or rather "falling" in fact..
	void Jump()
	{
        // Volume shrinks once the hero has passed it and rises while it is ahead, one step per
        // jump.
        if (hero.transform.position.x > transform.position.x)
        {
            fadeOut();
        }
        else
        {
            fadeIn();
        }
        
        // Flipping the sign each jump makes the panda alternate left and right.
        horizontalForce *= -1;
		_body.AddForce(new Vector2(horizontalForce, force), ForceMode2D.Impulse); // falling to the ground
		_anim.Play("PogoPandaIdle", 0, 0); // playing a specific animation in the animator
		SoundManager.GetInstance().PlayAudioSource(_pogoSound);
        Invoke("Jump", interval);
	}

    void fadeIn()
    {
        // Changes once per jump using one frame's deltaTime, so each step is small; AudioSource
        // clamps volume to 0..1.
        _pogoSound.volume += 3.5f * Time.deltaTime;
    }

    void fadeOut()
    {
        _pogoSound.volume -= 9 * Time.deltaTime;
    }
	
}
