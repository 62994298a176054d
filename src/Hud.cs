using UnityEngine;
using UnityEngine.UI;

public class Hud : MonoBehaviour
{

	public Text scoreAnimText;
	Animator _anim;
	// Use this for initialization
	void Start ()
	{
		_anim = GetComponent<Animator> ();
	}

	public void PlayScoreAnimForScore (int score)
	{
		scoreAnimText.text = score.ToString ();
		// Replays from time zero so repeated score gains restart the animation.
		_anim.Play ("HudIncrementScore", -1, 0f);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
