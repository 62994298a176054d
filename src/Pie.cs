using UnityEngine;

/// <summary>
/// Enemy which can be killed by smashing a pie in its face
/// </summary>

public class Pie : MonoBehaviour
{
	
	
	private Animator _anim; // the animator component of this enemy
	private AudioSource _pieSmash; // the sound of smashing the pie
	
	
	// Use this for initialization
	void Start ()
	{
		// Getting both of the above mentioned components
		_anim = GetComponent<Animator>();
		_pieSmash = GetComponent<AudioSource>();
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Any contact from an object tagged Player plays the sound and the crash animation.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.collider.tag == "Player")
		{
			SoundManager.GetInstance().PlayAudioSource(_pieSmash);
			Destroy();
		}
	}
	
	/// <summary>
	/// Only plays the crash animation; the object itself is not destroyed here.
	/// </summary>
	void Destroy()
	{
		_anim.Play("Pie_Crash");
	}
	
}
