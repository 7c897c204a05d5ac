/*
 * A pooled projectile that Init places at a launch point and aims at a target, then Update moves
 * it straight along its forward direction each frame and sweeps a sphere over the distance just
 * travelled to detect hits on the masked layers. On a hit, the Impact coroutine wounds the
 * target's parent Character, plays the impact sound and detaches and starts the impact particles,
 * and EmitterProcess then switches those particles off in stages. Recycle reattaches the effects,
 * clears the shooter and target and returns the object to the pool. Update moves nothing until
 * Init has set isInitialized.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AmmoRangedStraight : ObjectBase, IDamage
{
	public const string AMMOFIREBALL = "Ammo Fireball";
	public const string AMMOSEARINGLIGHT = "Ammo Searing Light";
	public const string AMMOARROW = "Ammo Arrow";
	public const string AMMOPRIMEVALGOO = "Ammo Primeval Goo";
	public float ammoSpeed = 200.0f;
	public float impactRadius = 10.0f;
	public string soundImpact = "impact_Bow";
	public string soundShot = "weapon_Bow_shot";
	public float soundImpactVolume = 1;
	public float soundShotVolume = 1;
    public Transform enemyTarget;
    public Transform shooter;
	public ParticleEmitter impactEmitter;
	public ParticleSystem impactParticleSystem;
	
	[HideInInspector]
	public bool isSeeking = true;
	public int damageMin;
	public int damageMax;
	public float expireRangeSqr = 10000; 
	
	/// <summary>
	/// Once set, Update stops moving and casting, so Impact starts only once per flight; Init
	/// clears it for the next use.
	/// </summary>
	private bool isImpacted = false;
		
	private Transform blastwave;
	private Transform sparks;
		
	private float impactRadiusSqr;
	private TrailRenderer mTrailRenderer;
	

	private Vector3 v3;
	private Vector3 vDirection;
	private RaycastHit hit;
	private Character c;
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public Vector3 origin;
	public ClassificationManager.DamageType damageType;
	
	public LayerMask mask;
	public virtual void Init(Transform pShooterCharacter, Transform pEnemyTarget, Transform pInitialPosition, bool reParentToInitialPosition)
	{
		enemyTarget = pEnemyTarget;
		shooter = pShooterCharacter;
		mTrailRenderer = cachedGameObject.GetComponent<TrailRenderer>();

		// Without an initial position the shot spawns 5.3 units above the shooter, so the shooter
		// must not be null in that case.
		cachedTransform.position = pInitialPosition != null ? pInitialPosition.position : new Vector3(shooter.position.x, shooter.position.y  + 5.3f, shooter.position.z);
		origin = cachedTransform.position;
		if (reParentToInitialPosition)
			cachedTransform.parent = pInitialPosition;
		
		if (enemyTarget != null)
		{
			cachedTransform.LookAt(enemyTarget);
		}

		// The radius grows with speed: at the default 200 it is 10 (squared 100), and at 400 it is
		// 20.
		impactRadius = ((ammoSpeed/200) * 10);
		impactRadiusSqr = impactRadius*impactRadius;
		
		if (impactEmitter != null)
		{
			// These stay null if the named children are absent, and every later use checks for
			// null.
			blastwave = impactEmitter.transform.FindChild("Blastwave Particle Emitter");
			sparks = impactEmitter.transform.FindChild("Explosive Sparks Particle Emitter");
		}
		
		// Clip keys are lowercased before the sfxClips lookup.
		SoundManager.instance.Play(SoundManager.instance.sfxClips[soundShot.ToLower()] as AudioClip, cachedTransform.position, soundShotVolume);
		
		isImpacted = false;
		
		isInitialized = true;
	}
	
	public virtual IEnumerator Impact()
	{
		// The int overload of Random.Range excludes its upper bound, so the +1 makes damageMax
		// reachable: 5 and 8 give 5 to 8.
		int damage = Random.Range(damageMin, damageMax + 1);
		if (enemyTarget != null)
		{
			// The target transform must be a child of the Character's object, and the shooter must
			// still be set for the Wound call.
			this.c = enemyTarget.parent.GetComponent<Character>();
			if (this.c != null)
			{
				this.c.Wound(shooter.GetComponent<Character>(), this, damage, true);
			}
			this.c = null;
		}
		
		
		SoundManager.instance.Play(SoundManager.instance.sfxClips[soundImpact.ToLower()] as AudioClip, cachedTransform.position, soundImpactVolume, 1f, false, -1f, 300f, false, 128);

		if (mTrailRenderer)
			mTrailRenderer.enabled = false;
	
		if (impactEmitter != null)
		{
			// Detaching keeps the effects at the hit point when the projectile is later dropped
			// out of view.
			impactEmitter.transform.parent = null;
			
			impactEmitter.emit = true;
			if (blastwave != null)
				blastwave.GetComponent<ParticleEmitter>().emit = true;
			if (sparks != null)
				sparks.GetComponent<ParticleEmitter>().emit = true;
		}
		if (impactParticleSystem)
		{
			impactParticleSystem.transform.parent = null;
			impactParticleSystem.enableEmission = true;
			impactParticleSystem.Emit(Mathf.FloorToInt(impactParticleSystem.emissionRate));
	
		}
		isImpacted = true;
		
		StartCoroutine("EmitterProcess");

		
		// The shot drops 1000 units after 0.3 s and is recycled 1.2 s later, at 1.5 s. By then
		// EmitterProcess has stopped its last emitter, which happens at 1.4 s.
		yield return new WaitForSeconds(0.3f);
		cachedTransform.Translate(-Vector3.up * 1000);
		yield return new WaitForSeconds(1.2f);
			Recycle();
	}
	
	/// <summary>
	/// Children that are missing are skipped.
	/// </summary>
	public void SetFlamingEffect(bool isFlaming)
	{
		if (cachedTransform.FindChild("Flaming Trail Particle Emitter") != null)
		{
			cachedTransform.FindChild("Flaming Trail Particle Emitter").gameObject.GetComponent<ParticleEmitter>().emit = isFlaming;
		}
		
		if (cachedTransform.FindChild("Nightlight") != null)
		{
			cachedTransform.FindChild("Nightlight").gameObject.GetComponent<Light>().enabled = isFlaming;
		}
	}
	
	/// <summary>
	/// Effects are re-parented at local zero so they travel with the next flight.
	/// </summary>
	public virtual void Recycle()
	{
		enemyTarget = null;
		shooter = null;
		
		if (mTrailRenderer != null)
			mTrailRenderer.enabled = true;
		
		if (impactEmitter)
		{
			impactEmitter.transform.parent = cachedTransform;
			impactEmitter.transform.localPosition = Vector3.zero;
			impactEmitter.emit = false;
			
			if (blastwave != null)
				blastwave.GetComponent<ParticleEmitter>().emit = false;
			if (sparks != null)
				sparks.GetComponent<ParticleEmitter>().emit = false;
		}
		
		if (impactParticleSystem) 
		{
			impactParticleSystem.transform.parent = cachedTransform;
			impactParticleSystem.transform.localPosition = Vector3.zero;
			impactParticleSystem.enableEmission = false;
		}
	
		ObjectPoolManager.instance.PoolObject(this);
	}

	void Update()
	{
		if (isImpacted)
			return;
		
		if (isInitialized && isSeeking)
		{
	    	// The position before the move is stored so the cast can span exactly this frame's
	    	// movement.
	    	v3.x = cachedTransform.position.x;
	    	v3.y = cachedTransform.position.y;
	    	v3.z = cachedTransform.position.z;
	    
	    	// Step is speed times frame time: 200 at 60 fps moves about 3.3 units.
	    	vDirection = (cachedTransform.forward * Time.deltaTime) * ammoSpeed;
	    	cachedTransform.Translate(vDirection, Space.World);
	
	  		//Raycasting by collision prevents NPC's from being shot in the foot
	    	if (Physics.SphereCast(cachedTransform.position, 0.5f, (cachedTransform.position- v3).normalized, out hit, (cachedTransform.position - v3).magnitude, mask) && !isImpacted)
			{
				// The shot snaps to the contact point on the swept path before impact.
				cachedTransform.position = hit.point;	
				StartCoroutine(Impact());
			}
			
			// A squared distance of 10000 means 100 units from the origin. Past that, the shot is
			// pooled without an impact.
			if ((origin - cachedTransform.position).sqrMagnitude > 10000f) {
				Recycle();
			}
		}	
	}
	
	IEnumerator EmitterProcess()
	{
		// Emitters stop in stages: blastwave at 0.5 s, main emitter at 1.0 s, sparks at 1.4 s.
		yield return new WaitForSeconds(0.5f);
		if (blastwave != null)
			blastwave.GetComponent<ParticleEmitter>().emit = false;
		yield return new WaitForSeconds(0.5f);
		if (impactEmitter != null)
			impactEmitter.emit = false;
		yield return new WaitForSeconds(0.4f);
		if (sparks != null)
			sparks.GetComponent<ParticleEmitter>().emit = false;
		
	}

	/// <summary>
	/// Uses the same inclusive range as Impact.
	/// </summary>
	public int CalculateDamage()
	{
		return Random.Range(this.damageMin, (this.damageMax + 1));
	}

	public ClassificationManager.DamageType GetDamageType()
	{
		return this.damageType;
	}
}
