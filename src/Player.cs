/*
 * Drives the avatar riding a turtle through a race. Each physics step reads input (keys off
 * mobile; tilt or touch flags on phones) and sorts the body into one of five states: in water, on
 * solid ground, on a slide, in air or jumping. The state comes from the water height and from
 * collision flags, and it sets the drag and forces applied. Trigger and collision callbacks set
 * those flags and handle eggs, hearts, boosts and enemies. Caught eggs fill a gauge that is spent
 * on a thunder strike or a tornado. Score goes through Points, which stops changing once
 * ComputeLevelScore has run.
 */
using UnityEngine;
using System.Collections;

public class Player:MonoBehaviour
{	
	#region Static Variables
	/// <summary>
	/// Number of accelerometer samples averaged by SmoothLateralAcceleration; it also sizes
	/// accelBuffer.
	/// </summary>
	private		const					int										accelSmoothLevel				= 2;
	private		const					int										pointsEggCollected				= 1;
	/// <summary>
	/// Negative, so Points(pointsEggLost * damage) removes one point per damage point, and Points
	/// keeps the score from going below zero.
	/// </summary>
	private		const					int										pointsEggLost					= -1;
	private		const					int										pointsEnemyElectrocuted			= 1;
	private		const					int										pointsEnemyBlown				= 5;
	/// <summary>
	/// The time bonus is this minus whole seconds since level load, clamped to 0..100; for example,
	/// 37.8 s gives 100 - 37 = 63.
	/// </summary>
	private		const					int										maxTimePointsBonus				= 100;
	#endregion
	
	#region Static Variables
	/// <summary>
	/// Static, so the chosen steering mode carries over to later Player instances; Start forces it
	/// on when not running on a phone.
	/// </summary>
	public		static					bool									accelControl					= true;
	/// <summary>
	/// Scales tilt steering: the lateral force is -smoothedAccel.y * 10 * accelSensitivity, so y =
	/// -0.2 at 5 pushes +10 along world x.
	/// </summary>
	public		static					float									accelSensitivity				= 5.0f;
	#endregion
	
	#region Public Variables
	public		Level														level;
	public		InGameGUI													gui;
	public		GameObject													turtleFoam;
	public		GameObject													hitWaterFoam;
	/// <summary>
	/// Set in Start, so it points at the most recently started Player.
	/// </summary>
	public		static					Player								instance						= null;
	public		PlayerStatus												status;
				/// <summary>
				/// Thrust used only in the InWater state, multiplied by speedFactor and
				/// levelSpeedFactor; a positive value also turns the foam on when entering water.
				/// OnRaceOver zeroes it.
				/// </summary>
				public					float								forwardForce					= 0.0f;
				public					float								lateralForce					= 0.0f;
	/// <summary>
	/// World height of the water surface; a position below it counts as being in water.
	/// </summary>
	public		float														waterLevel						= 0.0f;
	/// <summary>
	/// Raised by SetSpeedFactor and put back to 1 by ResetSpeedFactor once its deadline passes; any
	/// value above 1 makes RaceIteration play the grabTurtle clip.
	/// </summary>
	public		float														speedFactor						= 1.0f;
	public		float														levelSpeedFactor				= 1.0f;
	public		float														jumpForce						= 50.0f;
	/// <summary>
	/// Steering flags. Off phones they are set from keys and cleared after each in-water step; on
	/// phones they stay as set until changed elsewhere.
	/// </summary>
	public		bool														turningLeft						= false;
	public		bool														turningRight					= false;
	/// <summary>
	/// Mean of the last accelSmoothLevel accelerometer readings; it is only refreshed on phones, so
	/// elsewhere it stays zero.
	/// </summary>
	public		Vector3														smoothedAccel					= Vector3.zero;
				/// <summary>
				/// Ring of recent readings with index 0 the newest.
				/// </summary>
				Vector3[]													accelBuffer						= new Vector3[accelSmoothLevel];
	public		float														maxLateralVelocity				= 0.0f;

	public		float														speed							= 0;
	public		Vector3														localVelocity					= Vector3.zero;
	public		Vector3														prevPosition					= Vector3.zero;
	/// <summary>
	/// Grows only during InWater steps.
	/// </summary>
	public		float														coveredDistance					= 0;
	
	/// <summary>
	/// Copied from the last caught egg.
	/// </summary>
	public		int															subTrajectory					= 0;
	
	public		int															lives							= 0;
	public		int															eggsCaught						= 0;
	public		int															eggsInARow						= 0;
	
	/// <summary>
	/// Egg gauge kept in 0..10; thunder and tornado reset it to 0.
	/// </summary>
	public		int															gaugeLevel						= 0;
	public		int															bestEggSequence					= 0;
	/// <summary>
	/// Indexed by lives - 1 in ComputeLevelScore: one life left gives 10 points, three give 30.
	/// </summary>
	public		readonly				int[]								pointsMedals					= new int[]{
																													10,
																													20,
																													30
																												};
	public		int															timeBonus						= 0;
	public		int															score							= 0;
	/// <summary>
	/// Once true, Points ignores further changes.
	/// </summary>
	public		bool														levelScoreComputed				= false;
	
	/// <summary>
	/// A single tornado object that is switched on and off rather than instantiated.
	/// </summary>
	public		Tornado														tornado							= null;
	public		Thunder														thunderPrefab					= null;
	public		BigThunder													bigThunderPrefab				= null;
	public		FoamQuad													foamPrefab						= null;
	public		LostEgg														lostEggPrefab					= null;
	
	public		Animation													avatarAnim						= null;
	public		Animation													turtleAnim						= null;
				/// <summary>
				/// Level time until which RaceIteration leaves the clips alone; ForceAnim sets it.
				/// </summary>
				float														tFreeAnim						= 0;
	public		Renderer													avatarRenderer					= null;
	public		Renderer													shortRenderer					= null;
	public		Renderer													turtleRenderer					= null;
	
	public		Material													electricityMaterial				= null;

	public		AudioSource													hitWaterSource					= null;
	public		AudioSource													moveOnWaterSource				= null;
	public		AudioSource													jumpSource						= null;
	public		AudioSource													hitSource						= null;
	public		AudioSource													tornadoSource					= null;
	public		AudioSource													tornadoCreationSource			= null;
	public		AudioSource													boostSource						= null;
	public		AudioSource													eggSource						= null;
	public		AudioSource													eggFallSource					= null;
	public		AudioSource													electricitySource				= null;
	public		AudioSource													thunderSource					= null;
	public		AudioSource													halfGaugeSource					= null;
	public		AudioSource													fullGaugeSource					= null;
	public		AudioSource													materialHitSource				= null;
	public		AudioSource													alertSource						= null;
	
	public		AudioClip													trunkHitClip					= null;
	public		AudioClip													rockHitClip						= null;
	public		AudioClip													eggMissedClip					= null;
	public		AudioClip													moveOnWaterClip					= null;
	public		AudioClip													moveOnRocClip					= null;
	public		AudioClip													moveOnSlideClip					= null;
	public		AudioClip													jumpClip						= null;
	#endregion
	
	#region Private Variables
	/// <summary>
	/// Seconds spent in the current status; it is reset on every status change, and foam alpha
	/// ramps with it over the first second.
	/// </summary>
	float														statusTime						= 0.0f;
	/// <summary>
	/// Drag values swapped into the rigidbody as the status changes.
	/// </summary>
	float														inAirDrag						= 0.0f;
	float														inWaterDrag						= 1.0f;
	float														onSolidDrag						= 10.0f;
	float														onSolidForce					= 40.0f;

	bool														touchingWater					= false;
	bool														touchingSolid					= false;
	bool														touchingSlide					= false;
	/// <summary>
	/// Zero means no tornado removal is scheduled.
	/// </summary>
	float														timeToDestroyTornado			= 0;
	/// <summary>
	/// Zero means no speed-factor reset is scheduled.
	/// </summary>
	float														timeToResetSpeedFactor			= 0;
	int															fixedUpdateCount				= 0;
	/// <summary>
	/// Seconds left of hit immunity; it counts down every race step and may go negative.
	/// </summary>
	float														invicibility					= 0.0f;
	
	bool														runningOnSmartPhone				= true;
	
	string														avatarClipToPlay				= "speedUp";
	string														turtleClipToPlay				= "idle";
	
	/// <summary>
	/// Cached in Start so RestoreMaterials can undo the material swap made by Electrocute.
	/// </summary>
	Material													avatarMaterial					= null;
	Material													shortMaterial					= null;
	Material													turtleMaterial					= null;
	#endregion
	
	void Start()
	{
		instance							= this;
		
		runningOnSmartPhone					=
			Application.platform			== RuntimePlatform.IPhonePlayer ||
			Application.platform			== RuntimePlatform.Android;
		// Off mobile the flag is set (keys steer there). On a phone it keeps the stored mode: the
		// device-tilt path runs when accelControl is true, the touch buttons when it is false.
		Player.accelControl					= Player.accelControl || !runningOnSmartPhone;
		
		// Starting InAir makes the first water contact take the entry branch in PlayerPhysics,
		// which starts the swim sound and the splash.
		status								= PlayerStatus.InAir;
		statusTime							= 0.0f;
		lives								= 3;
		
		score								= 0;
		bestEggSequence						= 0;
		eggsCaught							= 0;
		eggsInARow							= 0;
		gaugeLevel							= 0;
		coveredDistance						= 0.0f;
		levelScoreComputed					= false;
		
		avatarAnim["jump"			].speed	= 1.0f;
		avatarAnim["turnLeft"		].speed	= 1.5f;
		avatarAnim["turnRight"		].speed	= 1.5f;
		avatarAnim["collide"		].speed	= 1.5f;
		// A negative speed plays the hide clip backwards.
		turtleAnim["hide"			].speed	= -1.0f;
			
		avatarMaterial						= avatarRenderer.material;
		shortMaterial						= shortRenderer	.material;
		turtleMaterial						= turtleRenderer.material;
		
		// Hidden until CreateTornado turns it on.
		tornado.gameObject.active			= false;
	}
	
	/// <summary>
	/// Input is read only while the race runs; after a win or loss the physics keeps going so the
	/// body still floats and drifts.
	/// </summary>
	void FixedUpdate()
	{
		switch (level.gameStatus)
		{
			case Level.GameStatus.RaceStarted	:	RaceIteration();break;
			case Level.GameStatus.RaceWin		:	PlayerPhysics();break;
			case Level.GameStatus.RaceLoose		:	PlayerPhysics();break;
		}
		
		#region Sound parameter
		switch (status)
		{
			case PlayerStatus.InWater	:
			case PlayerStatus.OnSolid	:
			// Speed is capped near 10, so the volume stays close to 0..1; speed 5 gives 0.5.
			case PlayerStatus.OnSlide	:	moveOnWaterSource.volume = speed / 10.0f;	break;
			
			case PlayerStatus.InAir		:
			// Out of the water the volume eases toward 0; with a 0.02 s step it closes 32% of the
			// gap each step.
			case PlayerStatus.Jumping	:	moveOnWaterSource.volume = Mathf.Lerp(moveOnWaterSource.volume, 0.0f, Time.deltaTime * 16.0f);	break;
		}
		#endregion
	}
	
	/// <summary>
	/// Smoothing runs every frame rather than every physics step; SmoothLateralAcceleration returns
	/// at once off phones.
	/// </summary>
	void Update()
	{
		if (accelControl)
			SmoothLateralAcceleration();
	}
	
	void RaceIteration()
	{
		++fixedUpdateCount;
		
		statusTime				+= Time.deltaTime;
		invicibility			-= Time.deltaTime;
		// Same test as runningOnSmartPhone, negated: true on every platform except iOS and
		// Android.
		bool	simulator		= Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android ;
		if (simulator) KeyboardControl();
		
		if (simulator && (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.UpArrow) ))
			Jump();
		// The down arrow spends the gauge: 10 makes a tornado, 5 to 9 makes a thunder strike. Each
		// resets the gauge, unless CreateThunder returns early because a thunder still exists.
		if (simulator && Input.GetKey(KeyCode.DownArrow))
		{
			if (gaugeLevel == 10)	CreateTornado();
			else if (gaugeLevel >= 5)		CreateThunder();
		}
		
		PlayerPhysics();
		#region Animation Management
		// Steering only acts in water.
		if ((int)status == (int)PlayerStatus.InWater)
		{
			// Key or touch path: a fixed ±20 force along world x. On phones the flags are not
			// cleared here, so a touch button keeps pushing while held.
			if (!Player.accelControl || !runningOnSmartPhone)
			{
				if (turningLeft)
				{
					avatarClipToPlay = "turnLeft";
					rigidbody.AddForce(new Vector3(-20, 0, 0), ForceMode.Force );
				}
				if (turningRight)
				{
					avatarClipToPlay = "turnRight";
					rigidbody.AddForce(new Vector3( 20, 0, 0), ForceMode.Force );
				}
				if (!runningOnSmartPhone)
				{
					turningLeft = false;
					turningRight = false;
				}
			}
			else
			{
				// Tilt path, using the same formula shown for accelSensitivity.
				rigidbody.AddForce(new Vector3(-smoothedAccel.y * 10 * accelSensitivity, 0, 0));
			}
		}
        #endregion
		
		if (invicibility > 0)
		{
			// Time.time * 20 changes parity every 0.05 s, so all three renderers blink together
			// while immune.
			avatarRenderer	.enabled		= ((int)(Time.time * 20) % 2) == 0;
			shortRenderer	.enabled		= avatarRenderer.enabled;
			turtleRenderer	.enabled		= avatarRenderer.enabled;
		}
		else
		{
			avatarRenderer	.enabled		= true;
			shortRenderer	.enabled		= true;
			turtleRenderer	.enabled		= true;
		}
		
		if (tornado.gameObject.active)
		{
			// The tornado follows the player, raised by a third of its up vector, and spins at 720
			// degrees per second of level time.
			tornado									.transform.position	= transform.position + (transform.up / 3);
			tornado									.transform.rotation	= transform.rotation;
			tornado									.transform.Rotate(0, Time.timeSinceLevelLoad * 720, 0);
			
			if (timeToDestroyTornado != 0 && Time.timeSinceLevelLoad >= timeToDestroyTornado)
				DeleteTornado();
		}
		
		// Overrides the clip chosen earlier in this step by PlayerPhysics.
		if (speedFactor > 1.0f)
			avatarClipToPlay = "grabTurtle";
		
		if (timeToResetSpeedFactor > 0 && Time.timeSinceLevelLoad >= timeToResetSpeedFactor)
			ResetSpeedFactor();
		
		// Clip requests are applied only after tFreeAnim; the IsPlaying check keeps the cross-fade
		// from restarting every step.
		if (tFreeAnim < Time.timeSinceLevelLoad)
		{
			if (!avatarAnim.IsPlaying(avatarClipToPlay))
				avatarAnim.CrossFade(avatarClipToPlay, 0.2f);

			if (!turtleAnim.IsPlaying(turtleClipToPlay))
				turtleAnim.CrossFade(turtleClipToPlay, 0.1f);
		}
	}
	
	/// <summary>
	/// Keys can only switch a flag on. A flag already true, for example from the GUI, is kept here
	/// and cleared by RaceIteration after the in-water step.
	/// </summary>
	void KeyboardControl()
	{
		// With the GUI off, only the keys count, so the flags are cleared first.
		if(!gui.enabled)
		{
			turningLeft = false;
			turningRight = false;
		}
		
		if (!turningLeft)
		{
			if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
				turningLeft = true;
			else
				turningLeft = false;
		}
		if (!turningRight)
		{
			if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
				turningRight = true;
			else
				turningRight = false;
		}
	}
	
	void PlayerPhysics()
	{
		// Used below only to choose the turning clip.
		float	lateralMagnitude		= -smoothedAccel.y * Player.accelSensitivity;
		
		speed							= rigidbody.velocity.magnitude;
		
		// Speed is capped at 10 (sqrMagnitude 100). speed is read before the clamp, so it can
		// still hold the unclamped value for this step.
		if (rigidbody.velocity.sqrMagnitude > 100)
		{
			print("CLAMPED : " + rigidbody.velocity.sqrMagnitude);
			rigidbody.velocity			= rigidbody.velocity.normalized * 10;
		}
		// Player-local velocity; the InWater case damps its sideways part and writes it back.
		localVelocity					= transform.InverseTransformDirection(rigidbody.velocity);

		#region Water Management
		if (transform.position.y < waterLevel)
		{
			touchingWater				= true;
			// A jump that starts below the surface keeps Jumping while rising; it becomes InWater
			// only once it falls back under, and then there is no splash.
			if (status == PlayerStatus.Jumping)
			{
				if (rigidbody.velocity.y < 0)
				{
					status					= PlayerStatus.InWater;
					statusTime				= 0;
					rigidbody.drag			= inWaterDrag;
					moveOnWaterSource.clip	= moveOnWaterClip;
					moveOnWaterSource.Play();
					avatarClipToPlay		= "speedUp";
					turtleClipToPlay		= "swim";
				}
			}
		}
		else
		{
			// A jump that clears the surface becomes InAir, so landing again goes through the
			// water-entry branch below, with a splash and sound.
			if (status == PlayerStatus.Jumping)
			{
				status					= PlayerStatus.InAir;
				rigidbody.drag			= inAirDrag;
				statusTime				= 0;
			}
			touchingWater				= false;
		}
		
		// Entering water from any state except Jumping.
		if (transform.position.y < waterLevel && touchingWater && status != PlayerStatus.Jumping)
		{
			if (status != PlayerStatus.InWater)
			{
				status					= PlayerStatus.InWater;
				statusTime				= 0;
				rigidbody.drag			= inWaterDrag;
				moveOnWaterSource.clip	= moveOnWaterClip;
				moveOnWaterSource.Play();
				avatarClipToPlay		= "speedUp";
				turtleClipToPlay		= "swim";
				
				// Foam only shows when there is forward thrust.
				if (forwardForce > 0)
					turtleFoam.active	= true;
				
				HitWaterEffect();
				if (!hitWaterSource.isPlaying)
					hitWaterSource.Play();
			}
		}
		#endregion
		#region Solid Management
		else if (status != PlayerStatus.Jumping)
		{
			turtleFoam		.active		= false;
			
			// Out of water, a slide contact beats a solid contact, and with neither the body
			// becomes InAir.
			if (touchingSlide)
			{
				if (status != PlayerStatus.OnSlide)
				{
					status					= PlayerStatus.OnSlide;
					// Zero drag, so the body keeps its speed on the slide.
					rigidbody.drag			= 0;
					statusTime				= 0;
					moveOnWaterSource.clip	= moveOnSlideClip;
					moveOnWaterSource.Play();
					turtleClipToPlay		= "idle";
				}
			}
			else if (touchingSolid)
			{
				if (status != PlayerStatus.OnSolid)
				{
					status					= PlayerStatus.OnSolid;
					rigidbody.drag			= onSolidDrag;
					statusTime				= 0;
					moveOnWaterSource.clip	= moveOnRocClip;
					moveOnWaterSource.Play();
					turtleClipToPlay		= "swim";
				}
			}
			else if ((int)status != (int)PlayerStatus.InAir)
			{
				status					= PlayerStatus.InAir;
				statusTime				= 0;
				rigidbody.drag			= inAirDrag;
				turtleClipToPlay		= "idle";
			}
		}
		#endregion
		
		#region Physics
		switch (status)
		{
			case PlayerStatus.InWater :
			
				// Forward thrust along the body's facing.
				rigidbody.AddForce(transform.forward * forwardForce * speedFactor * levelSpeedFactor, ForceMode.Force);
				
				// Buoyancy: at the surface normalizedY is 1 and cancels gravity at rest. Half a
				// unit under with no vertical speed gives 1.5, a net upward pull of half gravity.
				// The -1.25 * vy term damps bobbing.
				float	normalizedY	= 1.0f - (transform.position.y - waterLevel);
				rigidbody.AddForce(-Physics.gravity * (normalizedY - rigidbody.velocity.y * 1.25f));
				
				// Sideways slip loses 10% per step.
				localVelocity.x				*= 0.9f;
				rigidbody.velocity			= transform.TransformDirection(localVelocity);
				
				// All three angles are zeroed, so the target is the identity local rotation, and
				// the body is eased toward it at 3 * deltaTime.
				Vector3	dirForce	= transform.localRotation.eulerAngles;
				dirForce.x = 0;
				dirForce.y = 0;
				dirForce.z = 0;
				transform.localRotation		= Quaternion.Slerp(transform.localRotation, Quaternion.Euler(dirForce), 3 * Time.deltaTime);
				
				rigidbody.angularVelocity	= Vector3.Lerp(rigidbody.angularVelocity, Vector3.zero, Time.deltaTime * 10);
				
				// prevPosition only advances in water and in OnRaceStart, so a jump's span is
				// added on the first step back in water.
				coveredDistance				+= Vector3.Distance(prevPosition, transform.position);
				
				#region Animation Management
				// With accelSensitivity 5, a tilt of y = 0.1 gives -0.5 and picks turnLeft.
				if		(lateralMagnitude < -0.4f)	avatarClipToPlay	= "turnLeft";
				else if	(lateralMagnitude >  0.4f)	avatarClipToPlay	= "turnRight";
				else								avatarClipToPlay	= "speedUp";
				#endregion
				
				TurtleFoam();
				prevPosition				= transform.position;
				
				break;
				
			case PlayerStatus.OnSolid:
			
				// Constant push against the high solid drag.
				rigidbody.angularVelocity	= Vector3.Lerp(rigidbody.angularVelocity, Vector3.zero, Time.deltaTime * 10);
				
				rigidbody.AddForce(transform.forward * onSolidForce * speedFactor * levelSpeedFactor, ForceMode.Force);
				break;
				
			case PlayerStatus.OnSlide:
				// Turns the velocity toward the body's forward axis while keeping its magnitude.
				rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, transform.forward * rigidbody.velocity.magnitude, Time.deltaTime);
				break;
				
			// No added force; only gravity and drag act in the air.
			case PlayerStatus.InAir:
			
				break;
		}
		#endregion
	}
	
	void OnGUI()
	{
		
	}
	
	void AddForce(Vector3 force, ForceMode forceMode = ForceMode.Force)
	{
		rigidbody.AddForce(force, forceMode);
	}
	
	/// <summary>
	/// Spawns a copy of the splash prefab and animates it on a coroutine.
	/// </summary>
	void HitWaterEffect()
	{
		GameObject go = Instantiate(hitWaterFoam) as GameObject;
		StartCoroutine(HitWaterEffectCoroutine(go));
	}
	
	IEnumerator HitWaterEffectCoroutine(GameObject go)
	{
		go				.active				= true;
		
		Vector2			uv;
		uv.x = 0;
		uv.y = 0;
		go				.renderer.material.mainTextureOffset = uv;
		
		Color			col;
		col.r							= 1;
		col.g							= 1;
		col.b							= 1;
		col.a							= 0.5f;
		go				.renderer.material.SetColor("_TintColor", col);
		
		Vector3			pos				= transform.position;
		// Placed just above the surface and at the player's horizontal position.
		pos.y							= waterLevel + 0.001f;
		go				.transform.position	= pos;
		
		// Each physics step scrolls the texture by 0.015 and sets alpha to 0.5 - uv.y, so the loop
		// ends after about 34 steps with the splash faded out.
		while (uv.y < 0.5f)
		{
			pos							= transform.position;
			pos.y						= waterLevel + 0.001f;
			// Trails the player horizontally at a rate of 5 * deltaTime.
			go				.transform.position	= Vector3.Lerp(go.transform.position, pos, Time.deltaTime * 5);
			
			uv.y						+= 0.015f;
			go				.renderer.material.mainTextureOffset = uv;
			
			col.a						= 0.5f - uv.y;
			go				.renderer.material.SetColor("_TintColor", col);
			
			yield return new WaitForFixedUpdate();
		}
		
		Destroy(go.gameObject);
	}
	
	/// <summary>
	/// Keeps the foam under the player on the surface, turned only by yaw.
	/// </summary>
	void TurtleFoam()
	{
		Vector3		pos							= transform.position;
		pos.y									= waterLevel + 0.001f;
		turtleFoam						.transform.position = pos;
		
		Quaternion	rotation					= transform.rotation;
		Vector3		angles						= rotation.eulerAngles;
		angles.x								= 0;
		angles.z								= 0;
		rotation.eulerAngles					= angles;
		turtleFoam						.transform.rotation = rotation;
		
		Vector2		uv							= turtleFoam.renderer.material.mainTextureOffset;
		// The texture scrolls with forward local speed.
		uv.y									-= localVelocity.z * 0.005f;
		turtleFoam						.renderer.material.mainTextureOffset = uv;
		
		Color		col							= turtleFoam.renderer.material.GetColor("_TintColor");
		// Alpha is speed * 0.08 ramped over the first second in water: speed 10 gives 0.8 after 1
		// s and 0.4 after half a second.
		col.a									= (speed * 0.08f) * Mathf.Clamp(statusTime, 0, 1);
		turtleFoam						.renderer.material.SetColor("_TintColor", col);
	}
	
	void SmoothLateralAcceleration()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
			return;
		
		// Shifts older samples toward the end; with a level of 2 this copies slot 0 into slot 1.
		for (int i = 0; i < accelSmoothLevel - 1; ++i)
			accelBuffer[accelSmoothLevel - (i + 1)] = accelBuffer[accelSmoothLevel - (i + 2)];
		
		accelBuffer[0]				= Input.acceleration;
		
		Vector3						tmp		= Vector3.zero;
		for (int i = 0; i < accelSmoothLevel; ++i)
		{
			tmp.x += accelBuffer[i].x;
			tmp.y += accelBuffer[i].y;
			tmp.z += accelBuffer[i].z;
		}
		tmp /= accelSmoothLevel;
		
		// A sudden change in the smoothed z reading (over 0.3 between frames) counts as a jump
		// gesture.
		if (Mathf.Abs(tmp.z - smoothedAccel.z) > 0.3f)
		{
			Jump();
		}
		
		smoothedAccel = tmp;
	}
	
	/// <summary>
	/// Only works from water, solid ground or a slide; already jumping or in the air does nothing.
	/// </summary>
	public void Jump()
	{		
		if (status == PlayerStatus.InWater || status == PlayerStatus.OnSolid || status == PlayerStatus.OnSlide)
		{
			// Requires the body's up axis within about 25.8 degrees of world up (the cosine is
			// 0.9).
			if (Vector3.Dot(transform.up, Vector3.up) < 0.9f)
				return;
			
			switch (status)
			{
				case PlayerStatus.InWater	: jumpSource.Play();							break;
				case PlayerStatus.OnSolid	: jumpSource.PlayOneShot(jumpClip);	break;
				case PlayerStatus.OnSlide	: jumpSource.PlayOneShot(jumpClip);	break;
			}
			
			status						= PlayerStatus.Jumping;
			statusTime					= 0;
			rigidbody.drag				= inAirDrag;
			
			// Clearing the vertical speed makes the jump height independent of any current fall or
			// rise.
			Vector3	velocity				= rigidbody.velocity;
			velocity.y					= 0;
			rigidbody.velocity			= velocity;
			
			// Applied in Force mode, so its effect scales with the physics step length.
			rigidbody.AddForce(Vector3.up * jumpForce);
			
			avatarClipToPlay			= "jump";
			turtleClipToPlay			= "idle";
		}
	}
	
	public void CreateThunder()
	{
		// Only one thunder at a time; the gauge is kept when this returns early.
		if (Thunder.instanceCount > 0 || BigThunder.instanceCount > 0)
			return;
		
		gaugeLevel							= 0;
		thunderSource.Play();
		
		Enemy[]		enemies					= FindObjectsOfType(typeof(Enemy)) as Enemy[];		
		int			struck					= 0;
		if (enemies.Length > 0)
		{
			float		dist;
			foreach (Enemy enemy in enemies)
			{
				dist							= Vector3.Distance(transform.position, enemy.transform.position);
				// Only enemies within 20 units are struck.
				if (dist > 20)
					continue;
				
				Thunder		thunder				= Instantiate(thunderPrefab, enemy.transform.position, Quaternion.identity) as Thunder;
				thunder								.target				= enemy.transform;
				// A strike 10 units away gets width 3, height 6 and center height 3.
				thunder								.width				= dist / 5 + 1.0f;
				thunder								.height				= thunder.width * 2.0f;
				thunder								.center.y			= thunder.height / 2;
				// Random.Range with ints excludes the upper bound, so the value is 300..399.
				enemy.Electrocute(enemy.transform.position - Vector3.up, Random.Range(300, 400));
				struck++;
			}
		}
		// Points are given for the struck enemies only.
		Points(struck * pointsEnemyElectrocuted);
		
		// The big thunder is placed along the camera's horizontal forward, one unit inside its far
		// clip plane.
		Vector3		expPos				= PlayerCamera.instance.transform.forward;
		expPos.y						= 0;
		expPos.Normalize();
		expPos							= PlayerCamera.instance.transform.position + (expPos * (PlayerCamera.instance.camera.farClipPlane - 1));
		
		Instantiate(bigThunderPrefab, expPos, Quaternion.identity);
	}
	
	/// <summary>
	/// Only one tornado at a time. It ignores collisions with every player collider, raises the
	/// speed factor for its duration and schedules its own removal.
	/// </summary>
	public void CreateTornado()
	{
		if (tornado.gameObject.active)
			return;
		
		tornado							.gameObject.active	= true;
		tornado							.gameObject.active	= true;
		Physics							.IgnoreCollision(collider, tornado.gameObject.collider);
		Collider[] cs					= GetComponentsInChildren<Collider>();
		foreach (Collider c in cs)
			Physics							.IgnoreCollision(c, tornado.gameObject.collider);
		
		gaugeLevel						= 0;
		SetSpeedFactor(tornado.speedFactor, tornado.duration);
		timeToDestroyTornado			= Time.timeSinceLevelLoad + tornado.duration;
		
		tornadoCreationSource.Play();
		// The looping sound is not restarted if it is already playing.
		if (!tornadoSource.isPlaying)
			tornadoSource.Play();
	}
	
	/// <summary>
	/// Can run while the tornado is inactive, as OnRaceOver does; it then only clears the timer and
	/// stops the sound.
	/// </summary>
	void DeleteTornado()
	{
		if (tornado.gameObject.active)
			tornado							.gameObject.active	= false;
		
		timeToDestroyTornado			= 0;
		
		tornadoSource.Stop();
	}
	
	void SetSpeedFactor(float factor, float duration)
	{
		// Keeps the larger factor and the later deadline. For example, a 1.5 boost for 3 s at t =
		// 10 ends at 13; a 2.0 tornado for 5 s at t = 12 lifts it to 2 and moves the end to 17.
		speedFactor						=  Mathf.Max(speedFactor, factor);
		
		print("speedFactor = " + speedFactor);
		
		if (timeToResetSpeedFactor			== 0)
			timeToResetSpeedFactor			= Time.timeSinceLevelLoad + duration;
		else
			timeToResetSpeedFactor			= Mathf.Max(timeToResetSpeedFactor, Time.timeSinceLevelLoad + duration);
	}
	
	/// <summary>
	/// Ends every active speed effect at once.
	/// </summary>
	void ResetSpeedFactor()
	{
		speedFactor							= 1;
		timeToResetSpeedFactor				= 0;
	}
	
	public void BlowEnemy()
	{
		Points(pointsEnemyBlown);
	}
	
	/// <summary>
	/// Score is clamped at zero and frozen once the level score is computed.
	/// </summary>
	void Points(int points)
	{
		if (levelScoreComputed)
			return;
		
		score					+= points;
		score					= score < 0 ? 0 : score;
	}
	
	void OnEggCaught(Egg egg)
	{
		subTrajectory			= egg.subTrajectory;
		
		eggsCaught				++;
		Points(pointsEggCollected);
		
		Level.instance.OnEggCaught(eggsCaught);
		
		// Both checks run before the increment, so the sounds mark the catches that take the gauge
		// to 5 and to 10.
		if (gaugeLevel == 4)
			halfGaugeSource.Play();
		if (gaugeLevel == 9)
			fullGaugeSource.Play();
		if (gaugeLevel < 10)
			gaugeLevel				++;

		eggsInARow				++;
		
		Destroy(egg.gameObject);
		if (eggSource.isPlaying)
			eggSource.Stop();
        // Pitch rises with the gauge: 0.8 when empty, about 1.22 when full.
        eggSource.pitch = 0.8f + gaugeLevel / 24.0f;
		eggSource.Play();
		
		// Destroy takes effect later, so the egg's position is still readable here.
		EggFx fx								= Instantiate(Level.instance.eggFxPrefab, egg.transform.position, Quaternion.identity) as EggFx;
		fx										.velocity = transform.forward * 0.1f + transform.up * 0.5f;
	}
	
	/// <summary>
	/// A miss stores the streak if it is the best so far, then restarts it.
	/// </summary>
	public void OnEggMissed(Egg egg)
	{
		if (eggsInARow > bestEggSequence)
			bestEggSequence					= eggsInARow;
		eggsInARow							= 0;
	}
	
	/// <summary>
	/// Blown enemies cause no harm; otherwise the enemy is told first, then the shared hit handler
	/// runs.
	/// </summary>
	public void OnPlayerHit(Enemy enemy)
	{
		if (enemy.blown)
			return;
		
		enemy.OnPlayerHit(gameObject);
		OnPlayerHit(enemy as Item);
	}
	
	public void OnPlayerHit(Item enemy)
	{
		// Gives 2 s of immunity, so overlapping hits count once.
		if (invicibility > 0)
			return;
		
		invicibility					= 2.0f;
		hitSource.Stop();
		hitSource.Play();

		Vector3		pos					= transform.position;
		
		// Moves the body up to the surface before the knockback.
		if (pos.y < waterLevel)
		{
			pos.y						= waterLevel + 0.001f;
			transform					.position = pos;
		}
		
		// Horizontal push away from the source, 3 long. Vertical is 4 minus the current vertical
		// speed, so a fall at -1 gives 5. The whole force is scaled by 55.
		Vector3		force				= (transform.position - enemy.transform.position).normalized * 3.0f;
		force.y							= 4.0f - rigidbody.velocity.y; 
		
		rigidbody						.AddForce(force * 55.0f);
		avatarClipToPlay				= "collide";
		turtleClipToPlay				= "hide";
		
		#region Eggs Lost Anim
		LostEggsAnim					(enemy.damage);
		#endregion
		
		#region Points Lost
		Points							(pointsEggLost * enemy.damage);
		#endregion
		#region lives
		// Lives drop only while racing, and the race is lost when they reach exactly zero.
		if(Level.instance.gameStatus == Level.GameStatus.RaceStarted)
			lives--;
	
		if (lives == 0)
			Level.instance				.OnRaceLoose();
		#endregion
		
		// An eel hit also swaps in the electric material.
		if (enemy.tag == "eel")
			Electrocute();
	}
	
	void LostEggsAnim(int eggCount)
	{
		for (int i = 0; i < eggCount; i++)
		{
			Vector3		velocity			= rigidbody.velocity;
			velocity.x						+= Random.Range(-2.0f, 2.0f);
			velocity.y						= Random.Range(4.0f, 6.0f);
			// Each lost egg is thrown a bit further forward than the one before: +1, then +1.5, +2
			// and so on.
			velocity.z						+= 1 + i / 2.0f;
			
			LostEgg		lostEgg				= Instantiate(lostEggPrefab, transform.position, Quaternion.identity) as LostEgg;
			// Collisions are turned off on the lost eggs so they do not hit the player.
			lostEgg							.rigidbody.detectCollisions = false;
			lostEgg							.rigidbody.velocity = velocity;
		}
		
		// The falling sound plays only when the gauge is empty.
		if (gaugeLevel == 0)
		{
			eggFallSource.Stop();
			eggFallSource.Play();
		}
	}
	
	void Electrocute()
	{
		electricitySource.Play();
		avatarRenderer						.material			= electricityMaterial;
		shortRenderer						.material			= electricityMaterial;
		turtleRenderer						.material			= electricityMaterial;
		
		// Invoke finds RestoreMaterials by name after one second.
		Invoke("RestoreMaterials", 1.0f);
	}
	
	void RestoreMaterials()
	{
		avatarRenderer						.material			= avatarMaterial;
		shortRenderer						.material			= shortMaterial;
		turtleRenderer						.material			= turtleMaterial;
	}
	
	/// <summary>
	/// Plays the current clips now and holds off the choices made in RaceIteration for the given
	/// duration.
	/// </summary>
	void ForceAnim(float duration = 1)
	{
		if (!avatarAnim.IsPlaying(avatarClipToPlay))
			avatarAnim.CrossFade(avatarClipToPlay, 0.2f);

		if (!turtleAnim.IsPlaying(turtleClipToPlay))
			turtleAnim.CrossFade(turtleClipToPlay, 0.1f);
		
		tFreeAnim							= Time.timeSinceLevelLoad + duration;
	}
	
	void OnTriggerEnter(Collider other)
	{
		switch (other.tag)
		{
			case "egg"		:	OnEggCaught(other.GetComponent<Egg>());				break;
			
			case "heart"	:
				
				// Lives are capped at 3, but the heart is removed either way.
				if (lives < 3)
					lives				+= 1;
				Destroy(other.gameObject);
				
				break;
				
			case "shark"	:
			case "eel"		:
			case "octopus"	:
			case "bird"		:
			
				// Every enemy tag goes through the same hit handling.
				Enemy		enemy			= other.gameObject.GetComponent<Enemy>();
				OnPlayerHit(enemy);
				break;
				
			case "speedBoost":
				
				SpeedBoost	boost			= other.gameObject.GetComponent<SpeedBoost>();
                SetSpeedFactor(boost.speedFactor, boost.duration);

                boostSource.Play();
				break;
					
			case "jumpBoost":
				
				// Sets the vertical speed directly and marks the body Jumping without changing
				// drag; the clip is then held for 1 s.
				JumpBoost	jmBoost			= other.gameObject.GetComponent<JumpBoost>();
				Vector3		velocity		= rigidbody.velocity;
				velocity					.y = jmBoost.force; 
				rigidbody					.velocity = velocity;
				status						= PlayerStatus.Jumping;
				
				avatarClipToPlay			= "grabTurtle";
				turtleClipToPlay			= "idle";
				ForceAnim(1.0f);
				
				boostSource.Play();
				
				break;
					
			case "cameraView"	:	PlayerCamera			.instance.cameraView = other.gameObject.transform;	break;
			case "water"		:	touchingWater			= true;												break;
							
			case "Finish"		:
				
				// Reaching the finish wins only with lives left.
				if (lives > 0)
					Level.instance.OnRaceWin();
				
				break;
						
			default :
				break;
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		switch (other.tag)
		{
			case "water"		:	touchingWater			= true;												break;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		switch (other.tag)
		{
			// Leaving a camera zone clears the override.
			case "cameraView"	:	PlayerCamera			.instance.cameraView = null;							break;
				
			case "water"		:	touchingWater			= false;											break;
		};
	}
	
	void OnCollisionEnter(Collision collision)
	{
	   	// Exceptions here are shown in the GUI debug text instead of being thrown.
	   	try
		{
			switch (collision.gameObject.tag)
			{
				case "explosiveFish":
					
					// An explosive fish hurts the player unless the player is in water, and it is
					// pushed away in every case.
					if (status != PlayerStatus.InWater)
						OnPlayerHit(collision.gameObject.GetComponent<Enemy>());
				
				onExplosiveFishCollision(collision.gameObject);
				
				break;
				
				case "solid"		:	touchingSolid	= true;	break;
				case "slide"		:	touchingSlide	= true;	break;
				case "trunk":
					// The impact sound plays only when moving forward faster than 1 in local z.
					if(localVelocity.z > 1) {
						materialHitSource.PlayOneShot(trunkHitClip);
					} break;
				case "rock":
					if(localVelocity.z > 1) {
						materialHitSource.PlayOneShot(rockHitClip);
					} break;
			}
		}
		catch (System.Exception exc)
		{
			gui.guiDebug.text = exc.ToString();
		}
	}
	
	void OnCollisionExit(Collision collision)
	{	
		print("leave " + collision.gameObject.tag);
		
		switch (collision.gameObject.tag)
		{
			case "solid"		:	touchingSolid	= false;	break;
			case "slide"		:	touchingSlide	= false;	break;
		}
	}
	
	/// <summary>
	/// Pushes the fish away horizontally, scaled by 1 + player speed; one unit away at speed 4 this
	/// gives a force of 5 * 120 = 600.
	/// </summary>
	void onExplosiveFishCollision(GameObject go)
	{
		ExplosiveFish	expFish		= go.GetComponent<ExplosiveFish>();
		Vector3			vect		= go.transform.position - transform.position;
		vect.y						= 0;
		vect						*= 1 + rigidbody.velocity.magnitude;
		expFish						.rigidbody.AddForce(vect * 120.0f);
	}
	
	/// <summary>
	/// Resetting prevPosition keeps the first distance step from being measured from a stale
	/// position.
	/// </summary>
	public void OnRaceStart()
	{
		prevPosition					= transform.position;
		instance.rigidbody.useGravity = true;
	}
	
	/// <summary>
	/// Shared clean-up for a win or a loss.
	/// </summary>
	void OnRaceOver()
	{
		forwardForce					= 0;
		
		DeleteTornado();
		
		turtleAnim						.CrossFade("idle", 0.5f);
		RestoreMaterials();
		turtleFoam						.active	= false;
	}
	
	/// <summary>
	/// Closes the current streak, then adds the time bonus, the medal points and the best streak
	/// directly, bypassing Points, and finally freezes the score. For example, 2 lives, 45 s and a
	/// best streak of 7 add 55 + 20 + 7 = 82.
	/// </summary>
	public void ComputeLevelScore()
	{
		if (eggsInARow > bestEggSequence)
			bestEggSequence				= eggsInARow;
		
		timeBonus						= Mathf.Clamp(maxTimePointsBonus - (int)Time.timeSinceLevelLoad, 0, maxTimePointsBonus);
		int medalPoints					= pointsMedals[lives - 1];
		score							+= timeBonus + medalPoints + bestEggSequence;
		
		levelScoreComputed				= true;
	}
	
	public void OnRaceWin()
	{
		OnRaceOver();
		avatarAnim				.CrossFade("victory", 0.5f);
	}
	
	public void OnRaceLoose()
	{
		OnRaceOver();
	}
	
	public enum PlayerStatus
	{
		InWater,
		InAir,
		OnSolid,
		OnSlide,
		Jumping
	}
}
