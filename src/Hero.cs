/*
 * Drives the player character as a state machine over HeroState: Jump, Slide and TrampolineJump,
 * along with the physics callbacks, change state and play the matching animation and sound. Update
 * finishes timed states, holds forward speed up and ramps it toward maxSpeed, while FixedUpdate
 * applies queued jump impulses. Collisions and triggers send obstacles to Hit and entrances and
 * exits to Logic. Hit ends the run: it picks a death animation from the cause or the contact
 * height, enters HERO_DIE and reports to Logic.
 */
using UnityEngine;

public class Hero : MonoBehaviour {

	const string heroSlideAnimName = "Cody_Slide";
	const string heroJumpAnimName = "Cody_Jump";
	const string heroHitAnimName = "Cody_Hit";
	const string heroRunAnimName = "Cody_Run";
	const string heroLandAnimName = "Cody_Land";
	const string heroFallAnimName = "Cody_Fall";
	const string heroHighJumpAnimName = "Cody_High_Jump";
	const string heroHighFallAnimName = "Cody_High_Fall";
	const string heroHitBellyAnimName = "Cody_Hit_Belly";
	const string heroHitFeetAnimName = "Cody_Hit_Feet";
	const string heroHitWaterAnimName = "Cody_Hit_Water";
	const string heroHitMudAnimName = "Cody_Hit_Mud";

	bool _touchingMud;
	float _speedVal;

	public bool godMode = false;

	public float jumpForce;
	public float speed;
	public float maxSpeed;
	public float speedIncrement;
	public float animIncrement;

	public float headThreshold;
	public float bellyThreshold;
	public float feetThreshold;

	public float deathSpeedThreshold;

	public float trampolineFixX = 1f;
	public float trampolineFixY = 1f;

	/// <summary>
	/// Start reads six entries, in order run, jump, slide, land, trampoline and generic hit, so the
	/// array must hold at least six.
	/// </summary>
	public AudioSource[] audioSources = new AudioSource[1];

	Animator _anim;
	Rigidbody2D _body;
	bool _isGrounded = true;

	AudioSource runSound;
	AudioSource jumpSound;
	AudioSource slideSound;
	AudioSource landSound;
	AudioSource trampolineSound;
	AudioSource genericHitSound;

	HeroState _state;

	bool _startedRunning;

	/// <summary>
	/// Set from jump methods and consumed once in FixedUpdate, so impulses are applied in the
	/// physics step.
	/// </summary>
	bool _shouldTrampoline;
	bool _shouldJump;

	Vector2 _trampolineForce;
	// Use this for initialization
	void Start ()
	{
		_anim = GetComponent<Animator> ();
		_body = GetComponent<Rigidbody2D> ();
		runSound = audioSources [0];
		jumpSound = audioSources [1];
		slideSound = audioSources [2];
		landSound = audioSources [3];
		trampolineSound = audioSources [4];
		genericHitSound = audioSources [5];

		_speedVal = speed;

		// Subscribes to a static event; OnDestroy removes the handler so the event keeps no
		// reference to a destroyed hero.
		Logic.gameStateChangedCallback += GameStateChanged;

		Idle ();
	}

	void OnDestroy ()
	{
		Logic.gameStateChangedCallback -= GameStateChanged;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Logic.GetInstance ().isPaused) {
			return;
		}

		if (_state == HeroState.HERO_IDLE || _state == HeroState.HERO_DIE) {
			return;
		}

		if (_state == HeroState.HERO_SLIDE) {
			// Sliding onto mud is fatal, whether the mud was touched before or during the slide.
			if (_touchingMud) {
				Hit (null, HeroDeath.DIE_MUD, Vector2.zero);
			}
			// normalizedTime above 1 means the clip has played through once; after a slide
			// completes, the hero resumes running and scores a point.
			if (_anim.GetCurrentAnimatorStateInfo (0).normalizedTime > 1.0f &&
				!_anim.IsInTransition (0)) {
				if (_anim.GetCurrentAnimatorStateInfo (0).IsName (heroSlideAnimName)) {
					Run ();
					Logic.GetInstance ().IncrementScore ();
				}
			}

		}

		if (_state == HeroState.HERO_LAND) {
			if (_anim.GetCurrentAnimatorStateInfo (0).normalizedTime > 1.0f &&
				!_anim.IsInTransition (0)) {
				if (_anim.GetCurrentAnimatorStateInfo (0).IsName (heroLandAnimName)) {
					Run ();
				}
			}
		}
		Vector2 vel = _body.velocity;
		// Forward speed is enforced only when the body is slower and not in a jump, so jump
		// impulses keep their own velocity.
		if (_speedVal > vel.x && _state != HeroState.HERO_JUMP && _state != HeroState.HERO_HIGH_JUMP) {
			_body.velocity = new Vector2 (_speedVal, _body.velocity.y);
		}

		// Negative vertical velocity turns a rising jump into its matching fall state, which Land
		// later accepts.
		if (_body.velocity.y < 0 && _state == HeroState.HERO_JUMP) {
			Fall ();
		} 

		if (_body.velocity.y < 0 && _state == HeroState.HERO_HIGH_JUMP) {
			HighFall ();
		} 

		//increment game speed
		_speedVal = _speedVal + speedIncrement * Time.deltaTime;
		if (_speedVal > maxSpeed) {
			_speedVal = maxSpeed;
		} else {
			_anim.speed = _anim.speed + animIncrement * Time.deltaTime;
		}
	}

	void FixedUpdate ()
	{
		if (_shouldTrampoline) {
			_body.AddForce (_trampolineForce, ForceMode2D.Impulse);
			_shouldTrampoline = false;
		}

		if (_shouldJump) {
			_body.AddForce (new Vector2 (0, jumpForce), ForceMode2D.Impulse);
			_shouldJump = false;
		}
	}

	void GameStateChanged (Logic.GameState state)
	{
		switch (state) {
		case Logic.GameState.STATE_GAME:
			StartRunning ();
			// Once set, ground contact at low horizontal speed can kill the hero; before the game
			// starts it cannot.
			_startedRunning = true;
		
			break;
		case Logic.GameState.STATE_MENU:
			
			break;
		}
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		if (coll.gameObject.tag == "Obstacle") {
			ProcessObstacleInteraction (coll);
		} else if (coll.gameObject.tag == "Ground") {
			// Touching ground while moving slower than deathSpeedThreshold counts as a
			// head-obstacle death instead of a landing.
			if (_body.velocity.x < deathSpeedThreshold &&
			    _startedRunning == true) {
				Hit (null, HeroDeath.DIE_HEAD_OBSTACLE, Vector2.zero);
			} else {
				Land ();
			}
		}

	}

	void OnCollisionStay2D (Collision2D coll)
	{
		if (coll.gameObject.tag == "Ground") {
			// Called every contact frame; Land's guard makes repeats no-ops once the hero is
			// grounded.
			Land ();
		}

	}

	void OnTriggerEnter2D (Collider2D trigger)
	{
		if (trigger.gameObject.tag == "Entrance") {
			Logic.GetInstance ().HeroHitEntrance (trigger.gameObject);
		} else if (trigger.gameObject.tag == "Exit") {
			Logic.GetInstance ().HeroHitExit (trigger.gameObject);
		} else if (trigger.gameObject.tag == "Obstacle") {
			Obstacle obstacle = trigger.gameObject.GetComponent<Obstacle> ();
			if (obstacle == null) {
				// The Obstacle component may sit on the trigger's parent instead of the trigger
				// itself.
				obstacle = trigger.transform.parent.gameObject.GetComponent<Obstacle> ();
			}
			Hit (trigger, obstacle.cause, Vector2.zero);
				

		}
	}

	void ProcessObstacleInteraction (Collision2D coll)
	{

		//obtain Obstacle component to determine cause of hit
		Obstacle obs = coll.gameObject.GetComponent<Obstacle> ();
		if (obs == null) {
			obs = coll.transform.parent.gameObject.GetComponent<Obstacle> ();
		}
		foreach (ContactPoint2D point in coll.contacts) {
			// Only the first contact matters: its Hit enters HERO_DIE, so later calls stop after
			// ignoring the collision.
			Hit (coll.collider, obs.cause, point.point);
		}
	}

	public void StartRunning ()
	{
		
		Run ();
	}

	public void EnterMainMenu ()
	{
		Idle ();
	}

	void DieWithCause (HeroDeath cause, Vector2 hitPoint)
	{
		if (IsDead () == true) {
			return;
		}
		// For causes that IsCustomAnim lists, the switch's animation stands; for all others it is
		// replaced by the height-based choice below.
		bool customAnim = IsCustomAnim (cause);
		string anim = heroHitAnimName;
		switch (cause) {
		case HeroDeath.DIE_HEAD_OBSTACLE:
			anim = heroHitAnimName;
			break;
		case HeroDeath.DIE_BELLY_OBSTACLE:
			anim = heroHitBellyAnimName;
			break;
		case HeroDeath.DIE_BALL_POOL:
			break;
		case HeroDeath.DIE_MUD:
			anim = heroHitMudAnimName;
			break;
		case HeroDeath.DIE_BALLOON:
			anim = heroHitWaterAnimName;
			break;
		case HeroDeath.DIE_PIE:
			break;
		case HeroDeath.DIE_BASKETBALL:
			anim = heroHitFeetAnimName;
			break;
		case HeroDeath.DIE_SOCCER:
			break;
		case HeroDeath.DIE_FOOTBALL:
			break;
		case HeroDeath.DIE_PLAYER:
			break;
		case HeroDeath.DIE_LOG:
			anim = heroHitBellyAnimName;
			break;
		case HeroDeath.DIE_BOWLING:
			break;
		case HeroDeath.DIE_DRONE:
			break;
		case HeroDeath.DIE_BOX:
			anim = heroHitBellyAnimName;
			break;
		case HeroDeath.DIE_SLIDE:
			break;
		case HeroDeath.DIE_RC_CAR:
			anim = heroHitFeetAnimName;
			break;
		case HeroDeath.DIE_HOLE:
			// A hole disables the collider, draws the hero behind scenery and zeroes horizontal
			// velocity so it drops straight down.
			anim = heroFallAnimName;
			BoxCollider2D col = GetComponent<BoxCollider2D> ();
			col.enabled = false;
			this.GetComponent<SpriteRenderer> ().sortingOrder = -22;
			_body.velocity = new Vector2 (0, _body.velocity.y);

			break;
		}
		if (customAnim == false) {
			float hitY = hitPoint.y;
			// For example, with feet 0, belly 0.5 and head 1.2, a hit at y 0.7 plays the belly
			// animation and y 1.5 plays the head one. Trigger hits pass Vector2.zero, so y is 0.
			if (hitY >= feetThreshold && hitY < bellyThreshold) {
				anim = heroHitFeetAnimName;
			} else if (hitY >= bellyThreshold && hitY < headThreshold) {
				anim = heroHitBellyAnimName;
			} else {
				anim = heroHitAnimName;
			}
		}


		_anim.Play (anim);
		ChangeState (HeroState.HERO_DIE);
	}

	bool IsCustomAnim (HeroDeath cause)
	{
		print (cause);
		switch (cause) {
		case HeroDeath.DIE_HEAD_OBSTACLE:
		case HeroDeath.DIE_BELLY_OBSTACLE:
		case HeroDeath.DIE_BALL_POOL:
		case HeroDeath.DIE_MUD:
		case HeroDeath.DIE_BALLOON:
		case HeroDeath.DIE_PLAYER:
		case HeroDeath.DIE_HOLE:
		case HeroDeath.DIE_RC_CAR:
		case HeroDeath.DIE_SLIDE:
			return true;
		}
		return false;
	}

	public void Hit (Collider2D col, HeroDeath cause, Vector2 contactPoint)
	{
		if (col != null && godMode == false) {
			// Ignoring the hit collider stops further contacts with it from raising more hits.
			Physics2D.IgnoreCollision (GetComponent<Collider2D> (), col);
		}

		if (godMode) {
			return;
		}
		if (_state == HeroState.HERO_DIE) {
			return;

		}
		// Pie hits skip the generic hit sound.
		if (cause != HeroDeath.DIE_PIE)
		    SoundManager.GetInstance ().PlayAudioSource (genericHitSound);
		

		runSound.Stop ();

		speed = 0;
		DieWithCause (cause, contactPoint);

		// DieWithCause has already entered HERO_DIE, so this call returns at once; HeroDied is
		// then reported exactly once, because a second Hit exits early on the die state.
		ChangeState (HeroState.HERO_DIE);
		Logic.GetInstance ().HeroDied ();
	}

	public bool IsSliding ()
	{
		return _state == HeroState.HERO_SLIDE;
	}

	public bool IsGrounded ()
	{
		return _isGrounded;
	}

	public void TouchedMud ()
	{
		_touchingMud = true;
		if (IsSliding () == true) {
			Hit (null, HeroDeath.DIE_MUD, Vector2.zero);
		}
	}

	public void StoppedTouchingMud ()
	{
		_touchingMud = false;
	}

	public float GetSpeed ()
	{
		return _speedVal;
	}

	void ChangeState (HeroState newState)
	{
		// Dying is terminal: after HERO_DIE no state change is accepted, including a return to
		// idle.
		if (IsDead () == true) {
			return;
		}
		if (_state == newState) {
			return;
		}
		_state = newState;
		switch (_state) {
		case HeroState.HERO_IDLE:
			break;
		case HeroState.HERO_RUN:
			break;
		case HeroState.HERO_SLIDE:
			break;	
		case HeroState.HERO_JUMP:
			break;
		case HeroState.HERO_FALL:
			break;
		case HeroState.HERO_LAND:
			break;
		case HeroState.HERO_DIE:
			break;
		}
	}

	public void Idle ()
	{
		ChangeState (HeroState.HERO_IDLE);
		_anim.Play ("Cody_Idle");
	}

	public void Run ()
	{
		ChangeState (HeroState.HERO_RUN);
		_anim.Play (heroRunAnimName);
		SoundManager.GetInstance ().PlayAudioSource (runSound);
	}

	public void Slide ()
	{
		if (_state == HeroState.HERO_SLIDE) {
			return;
		}
		ChangeState (HeroState.HERO_SLIDE);
		runSound.Pause ();
		SoundManager.GetInstance ().PlayAudioSource (slideSound);

		_anim.Play (heroSlideAnimName);

	}

	public void Jump ()
	{
		// Only a grounded hero can jump; clearing _isGrounded blocks a second jump until Land sets
		// it again.
		if ( !_isGrounded ){
			return;
		}
		ChangeState (HeroState.HERO_JUMP);
		SoundManager.GetInstance ().PlayAudioSource (jumpSound);
		runSound.Pause ();
		_isGrounded = false;
		_anim.Play (heroJumpAnimName);
		_shouldJump = true;

	}

	public void TrampolineJump (Vector2 jumpForce)
	{
		ChangeState (HeroState.HERO_HIGH_JUMP);
		_isGrounded = false;
		_anim.Play (heroHighJumpAnimName);
		SoundManager.GetInstance ().PlayAudioSource (trampolineSound);
		_shouldTrampoline = true;
		// Scales the given force per axis; for example, (2, 10) with fixes (1, 0.8) becomes (2,
		// 8). Unlike Jump, there is no grounded check.
		_trampolineForce = new Vector2 (jumpForce.x * trampolineFixX, jumpForce.y * trampolineFixY);
	}

	void HighFall ()
	{
		ChangeState (HeroState.HERO_HIGH_FALL);
		_anim.Play (heroHighFallAnimName);
	}

	void Fall ()
	{
		ChangeState (HeroState.HERO_FALL);
		_anim.Play (heroFallAnimName);

	}

	void Land ()
	{
		// Landing applies only when airborne and falling, high-falling or sliding; in every other
		// state it returns.
		if ( _isGrounded ||
			 ((_state != HeroState.HERO_FALL) && (_state != HeroState.HERO_HIGH_FALL) &&  (_state != HeroState.HERO_SLIDE))) {
			return;
		}
		// A slide only restores the grounded flag, without the landing animation or score.
		if (_state == HeroState.HERO_SLIDE) {
			_isGrounded = true;
			return;
		}
		Logic.GetInstance ().IncrementScore ();
		ChangeState (HeroState.HERO_LAND);
		SoundManager.GetInstance ().PlayAudioSource (landSound);
		_isGrounded = true;
		_anim.Play (heroLandAnimName);
	}

	public bool IsDead ()
	{
		return _state == HeroState.HERO_DIE;
	}


	public void ShakeCamera ()
	{
		Logic.GetInstance ().ShakeCamera ();
	}
}
