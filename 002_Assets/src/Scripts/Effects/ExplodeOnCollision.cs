/*
 * A pooled projectile that, on its first collision while the game is playing, slows its rigidbody,
 * starts its explosion, trail, dust and sound effects, and wounds every Character within
 * damageRadius whose allegiance differs from grenadier's. The isExploded flag stops later
 * collisions from repeating the blast. Recycle, run three seconds later, undoes the visual and
 * physics changes, clears the flag and references, and hands the object back to the pool.
 */
using UnityEngine;
using System.Collections;

public class ExplodeOnCollision : ObjectBase, IDamage
{
	#region Public data
	/// <summary>
	/// The owner whose allegiance is spared; when null, nobody is damaged, and Recycle clears it,
	/// so a reused projectile needs it set again.
	/// </summary>
	public Character		grenadier;
	
	public int				damageMin;
	public int				damageMax;
	
	public float			damageRadius;
	public float			impactDrag;
	public bool				hideOnImpact;
	
	public bool				impactCloud;

	public ClassificationManager.DamageType damageType;

	public Transform		projectileRenderer;
	#endregion

	#region Constructor
	public ExplodeOnCollision()
	{
	}
	#endregion
	
	#region Mono
	public override void Awake()
	{
		base.Awake();
		if ( cachedTransform.FindChild("Explosion Cloud Particle Emitter") != null ) explosion = cachedTransform.FindChild("Explosion Cloud Particle Emitter").GetComponent<ParticleEmitter>();
		trailRenderer = cachedGameObject.GetComponent<TrailRenderer>();

		if ( projectileRenderer == null ) Debug.LogError("Please set projectileRenderer property->" + cachedName );
	}

	public void OnCollisionEnter(Collision collision)
	{
		if ( !GameManager.isGamePlaying ) return;

		// Drag is raised on every collision, not only the first, so a bouncing projectile keeps
		// slowing until it is recycled.
		rigidbody.drag = impactDrag;
		rigidbody.angularDrag = impactDrag;
		
		if (!isExploded)
		{
			isExploded = true; 
			if ( explosion != null ) explosion.emit = true;
			if ( trailRenderer != null ) trailRenderer.enabled = false;
			
			if ( impactCloud ) StartCoroutine( DustCloudCollapse( collision.contacts[0].point ) );
			if ( hideOnImpact ) projectileRenderer.GetComponent<Renderer>().enabled = false;

			if ( !string.IsNullOrEmpty( sfxImpact ) ) SoundManager.instance.Play( SoundManager.instance.sfxClips[ sfxImpact.ToLower() ] as AudioClip, cachedTransform.position, 0.7f );
			
			if ( grenadier != null )
			{
				// A Character with several colliders in range is wounded once per collider.
				Collider[] cArray = Physics.OverlapSphere( cachedTransform.position, damageRadius );
				int length = cArray.Length;
				for ( int i = 0; i < length; i++ )
				{
					c = cArray[ i ].GetComponent<Character>();
					if ( c != null && c.allegience != grenadier.allegience )
					{
						// The int overload of Range excludes its upper bound, hence the +1:
						// damageMin 10 and damageMax 20 give 10 to 20 inclusive.
						int d = UnityEngine.Random.Range( damageMin, damageMax + 1 );
						c.Wound( grenadier, this, d, true );
					}
				}
			}

			// Recycle self after 3 seconds.
			Invoke("Recycle", 3.0f);
		}
	}

	private void Recycle()
	{
		if ( explosion != null ) explosion.emit = false;
		if ( trailRenderer != null ) trailRenderer.enabled = true;

		// Puts back Unity's Rigidbody default drag values so the projectile flies freely when
		// reused.
		this.rigidbody.drag = 0.0f;
		this.rigidbody.angularDrag = 0.05f;
		projectileRenderer.GetComponent<Renderer>().enabled = true;
		
		isExploded = false;
		this.c = null;
		this.grenadier = null;
		ObjectPoolManager.instance.PoolObject( this, true );
	}
	#endregion

	#region Private properties
	private bool			isExploded;
	public string			sfxImpact;
	private Character		c;
	private ParticleEmitter	explosion;
	private TrailRenderer	trailRenderer;
	#endregion

	#region Co-routines
	IEnumerator DustCloudCollapse( Vector3 position )
	{
		ObjectBase goDustCloud = ObjectPoolManager.instance.GetObjectForType( "Dust Cloud Collapse Particle Emitter", false ).GetComponent<ObjectBase>();
		goDustCloud.cachedGameObject.layer = 1;
		goDustCloud.cachedTransform.position = position;
		goDustCloud.cachedTransform.localScale = Vector3.one;
		goDustCloud.GetComponent<ParticleSystem>().enableEmission = true;
		goDustCloud.GetComponent<ParticleSystem>().Emit( 1 );
		// The cloud emits for one second before emission stops and the pooled cloud is reset.
		yield return new WaitForSeconds( 1.0f );
		goDustCloud.GetComponent<ParticleSystem>().enableEmission = false;
		goDustCloud.Reset();

		goDustCloud = null;
	}
	#endregion

	#region IDamage Implementation
	public int CalculateDamage()
	{
		// The same inclusive roll used for each wounded Character in OnCollisionEnter.
		return UnityEngine.Random.Range( damageMin, damageMax + 1 );
	}
	
	public ClassificationManager.DamageType GetDamageType()
	{
		return damageType;
	}
	#endregion
}
