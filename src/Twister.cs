using UnityEngine;

/// <summary>
/// Twister.
/// 
/// Allow to control carefully the twister power-up.
/// 
/// Attached to the twister's object.
/// 
/// We need to control some settings to avoid game-play issues.
/// </summary>
public class Twister : Singleton<Twister>, IEnemyKiller {

	#region Public members

	public float _speed = 5f;
	public float _acceleration = 2f;

	#endregion

	#region Protected members

	/// <summary>
	/// Counter with the duration of the twister effect.
	/// </summary>
	float p_twisterCounter;

	/// <summary>
	/// The velocity.
	/// </summary>
	Vector3 p_speed;

	/// <summary>
	/// The sqr max speed.
	/// </summary>
	float p_sqrMaxSpeed;

	/// <summary>
	/// The p_renderers.
	/// </summary>
	Renderer[] p_renderers;

	#endregion

	#region Implemented Twister API

	/// <summary>
	/// Awake this instance.
	/// 
	/// Collects the renderer hosted by this game object.
	/// 
	/// Stops normal behaviour (collision and console rendering).
	/// 
	/// Normal Awake, call base implementation to actually get
	/// Singleton<> magic happens. 
	/// </summary>
	public override void Awake() {
		base.Awake();

		// Passing true also collects renderers under inactive children, so OnEnable and OnDisable
		// toggle all of them.
		p_renderers = GetComponentsInChildren<Renderer>(true);

		// Starts idle, so Update runs only between StartTwister and StopTwister. A component
		// disabled in Awake gets no OnDisable, so its renderers and collider are turned off here.
		enabled = false;
		OnDisable();

		// Squared once so Update can compare sqrMagnitude without a square root. For example, 5
		// becomes 25. Changing _speed after Awake leaves this value stale.
		p_sqrMaxSpeed = _speed * _speed;
	}

	/// <summary>
	/// Raises the enable event.
	/// 
	/// Sanity console rendering and coliders enabling state.
	/// </summary>
	void OnEnable() {
		foreach(Renderer renderer in p_renderers) {
			renderer.enabled = true;
		}

		collider.enabled = true;
	}

	/// <summary>
	/// Raises the disable event.
	/// 
	/// Sanity console rendering and coliders enabling state.
	/// </summary>
	void OnDisable() {
		foreach(Renderer renderer in p_renderers) {
			renderer.enabled = false;
		}

		collider.enabled = false;
	}

	/// <summary>
	/// Update this instance.
	/// 
	/// Update the counter aniend twister's effect.
	/// 
	/// If this amount reaches zero, we stop the twister.
	/// </summary>
	void Update() {
		p_twisterCounter -= UTime.DeltaTime;

		// Once time runs out, StopTwister disables this component, and the return skips movement
		// for this frame.
		if(p_twisterCounter <= 0.0f) {
			StopTwister();
			return;
		}

		Vector3 acceleration = AccelerationGet();
		
		float aVariation = _acceleration * UTime.DeltaTime;
		
		float x = acceleration.x;
		float y = acceleration.y;
		
		// en el editor tengo que usar las teclas de acceso...
		if(Mathf.Abs(x) < Mathf.Epsilon) {
			x = Input.GetAxisRaw("Horizontal");
		}
		
		if(Mathf.Abs(y) < Mathf.Epsilon) {
			y = Input.GetAxisRaw("Vertical");
		}
		
		// Only the direction of the input is kept, so how hard the device is tilted does not
		// change the acceleration.
		x = AccelerationSmooth(x);
		y = AccelerationSmooth(y);
		
		if((Mathf.Abs(x) > Mathf.Epsilon) || (Mathf.Abs(y) > Mathf.Epsilon)) {
			Vector3 addSpeed = new Vector3(x, 0, y);
			// Input is relative to the camera. Flattening y keeps movement on the ground plane.
			addSpeed = Camera.main.transform.TransformDirection(addSpeed);
			addSpeed.y = 0;
			
			// A push against the current velocity counts double, so reversing is faster than
			// speeding up. With _acceleration 2 and a 0.02 s frame, aVariation is 0.04, and an
			// opposing push removes 0.08.
			if(CommonUtils.SignDiffer(addSpeed.x, p_speed.x)) {
				addSpeed.x *= 2.0f;
			}
			
			if(CommonUtils.SignDiffer(addSpeed.z, p_speed.z)) {
				addSpeed.z *= 2.0f;
			}
			
			p_speed += addSpeed * aVariation;
			
			// Caps the speed at _speed and keeps the direction.
			if(p_speed.sqrMagnitude > p_sqrMaxSpeed) {
				p_speed = p_speed.normalized * _speed;
			}
		} else {
			float magSpeed = p_speed.magnitude;
			
			// With no input, the whirlwind slows by aVariation along its direction. It snaps to
			// zero when less speed than that remains, so it never reverses.
			if(magSpeed <= aVariation) {
				p_speed = Vector3.zero;
			} else {
				p_speed -= p_speed.normalized * aVariation;
			}
		}
		
		transform.Translate(p_speed * UTime.DeltaTime);
		
		Logic.Instance.CurrentMap.TransformClamp(transform);
	}

	#endregion

	#region Core Twister logic

	/// <summary>
	/// Starts the twister effect.
	/// 
	/// Acts as constructor for this object.
	/// </summary>
	/// <param name="i_duration">The effect's duration</param>
	public void StartTwister(float i_duration) {
		// Autorotation stays off while steering so the tilt axes keep their meaning. StopTwister
		// turns it back on.
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;

		// The pause is tagged with the Twister source, and StopTwister releases that same source.
		Logic.Instance.SetPause(true, Logic.FPauseSource.Twister);
		
		p_twisterCounter = i_duration;
		
		p_speed = Vector3.zero;
			
		// Requires an object tagged "Player" in the scene.
		transform.position = GameObject.FindWithTag("Player").transform.position;
		
		// Enabling runs OnEnable, which shows the renderers and turns on the collider.
		enabled = true;

		Camera.main.fieldOfView = 32;
		Camera.main.GetComponent<SmoothFollow3D>().enabled = false;
		// The camera rides on the whirlwind, and SmoothFollow3D is off so it does not pull the
		// camera back. StopTwister undoes each of these steps.
		Camera.main.transform.parent = transform;
				
		HUDLogic.Instance.ButtonsEnableSet(false);
		JoystickControl.Instance.EnableSet(false);
	}

	/// <summary>
	/// Stops the twister effect.
	/// 
	/// Acts as destructor.
	/// 
	/// Must be called from this Update if the effect's timeout is reached.
	/// </summary>
	public void StopTwister() {
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;

		Camera.main.fieldOfView = 26;
		Camera.main.GetComponent<SmoothFollow3D>().enabled = true;
		Camera.main.transform.parent = null;
				
		HUDLogic.Instance.ButtonsEnableSet(true);
		JoystickControl.Instance.EnableSet(true);

		Logic.Instance.SetPause(false, Logic.FPauseSource.Twister);

		// Disabling last runs OnDisable, which hides the whirlwind and stops Update.
		enabled = false;
	}
	#endregion

	#region Enemy Killer implementation

	/// <summary>
	/// Raises the trigger enter event.
	/// 
	/// If we hit an enemy, kill it.
	/// </summary>
	/// <param name="col">The hit object collider</param>
	void OnTriggerEnter(Collider col) {
		if(col.CompareTag("Enemy")) {
			// Enemies on the "Removable" layer are map tiles. They are removed from the map and
			// deactivated instead of being sent Kill.
			if(col.gameObject.layer == LayerMask.NameToLayer("Removable")) {
				TiledMap tiledMap = PacManMovement.Instance.GetTiledMap;

				tiledMap.DestroyTile(tiledMap.World2Tile(col.gameObject.transform.position));

				col.gameObject.SetActiveRecursively(false);
			} else {
				// Passes this twister as the killer, so the enemy can call MonsterKilled back.
				col.SendMessage("Kill", this);
			}
		}
	}

	/// <summary>
	/// Monsters the killed.
	/// 
	/// Spawns the coins generated by the killed enemy at its position.
	/// </summary>
	/// <param name="i_monsterPos">Position where the enemy killed occurred</param>
	/// <param name="i_generatedCoins">Number of coins generated by the killed enemy</param>
	public virtual void MonsterKilled(Transform i_monsterPos, int i_generatedCoins) {
		int pointsCoins = i_generatedCoins;
		CoinSpawner.Instance.Spawn(pointsCoins, i_monsterPos.position);
	}

	#endregion

	#region Accelerometer related

	/// <summary>
	/// Accelerations the get.
	/// 
	/// Get the acceleration.
	/// 
	/// Whole acceleration vector is retrieved. Using a in this 
	/// manner: <i>Vector3 acceleration = AccelerationGet ();</i>
	/// 
	/// </summary>
	/// <returns>Acceleration vector</returns>
	Vector3 AccelerationGet() {
		return Input.acceleration;
	}

	/// <summary>
	/// Accelerations the smooth.
	/// 
	/// Make the axis output a {1, -1, 0} value.
	/// </summary>
	/// <returns>0, 1 or -1.</returns>
	/// <param name="i_acc">I acceleration.</param>
	float AccelerationSmooth(float i_acc) {
		float result = i_acc;
		
		// Mathf.Sign(0) returns 1, so only this dead zone can yield 0. For example, 0.03 gives 0
		// and -0.2 gives -1.
		if(Mathf.Abs(result) < 0.05f) {
			result = 0;
		} else {
			result = Mathf.Sign(result);
		}
		
		return result;
	}
	#endregion
}
