/*
 * Moves a spawned effect from where it starts toward a target point over a fixed lifetime, then
 * destroys it. Setup supplies the target and lifetime and enables movement. Start runs before the
 * first Update, so originPos is the spot where the spawner placed the object. Each Update counts
 * the lifetime down, then runs the movement for projectileType, which takes its vertical motion
 * from moveShape and spins the object at spinSpeed. Without Setup the lifetime is 0, so the first
 * Update destroys the object.
 */
using UnityEngine;
public class AttackAnimationProjectile : MonoBehaviour 
{
	//Editor only
	public enum ProjectileType
	{
		TweenTowardTarget,
		TweenTowardTargetThenReturnToOrigin,
	}
	//Editor only
	public enum MovementShape
	{
		Linear,
		Arc,
		SineWave,
	}
	public ProjectileType projectileType;
	public MovementShape moveShape;
	public float spinSpeed;	//degrees per second
	/// <summary>
	/// For Arc this is the peak height above the start's y; for SineWave it is the wave's
	/// amplitude.
	/// </summary>
	public float maxYOffset;	//for arcs or sine wave amplitude

	public bool explodeOnDeath;
	public GameObject explosion;
    public ParticleSystem attachedParticles;

    private Vector3 originPos;
    private Vector3 targetPos;

	private bool ready;
	private float totalLifetime;
	private float remainingLifetime;

	//Temp variables
	private Vector3 posThisFrame;
	/// <summary>
	/// Arc angle in radians fed to Mathf.Sin; it starts at 0.
	/// </summary>
	private float arcNumber;

    void Start()
    {
        originPos = transform.position;
    }

    void Update()
    {
		// Movement still runs on the frame the object is destroyed, since Destroy takes effect
		// only after the current Update.
		remainingLifetime -= Time.deltaTime;
		
		if(remainingLifetime <= 0)
		{
			KillThisObject();
		}

		if(ready)
		{
			switch(projectileType)
			{
				case ProjectileType.TweenTowardTarget:
					TweenTowardTarget();
				break;
				case ProjectileType.TweenTowardTargetThenReturnToOrigin:
					TweenTowardTargetThenReturnToOrigin();
				break;
			}
		}
    }

	/// <summary>
	/// An explosion is left at the current position when explodeOnDeath is set. Attached particles
	/// are unparented and stopped so the ones already emitted play out, then removed after their
	/// start lifetime.
	/// </summary>
	private void KillThisObject()
	{
		if(explodeOnDeath)
		{
			Instantiate(explosion, transform.position, Quaternion.identity);
		}

		if(attachedParticles)
		{
			attachedParticles.transform.parent = null;
			attachedParticles.Stop();
			Destroy(attachedParticles.gameObject, attachedParticles.startLifetime);
		}

		if(this.gameObject != null)
		{
       		Destroy(this.gameObject);	
		}
	}
	
	/// <summary>
	/// Speed is the start-to-target distance over the lifetime, so the object arrives as its life
	/// runs out: 50 units in 0.5 seconds is 100 units per second.
	/// </summary>
	private void TweenTowardTarget()
	{
		switch(moveShape)
		{
			case MovementShape.Linear:
				posThisFrame = Vector3.MoveTowards(transform.position, targetPos, (Vector3.Distance(originPos, targetPos) / totalLifetime) * Time.deltaTime);
				transform.position = posThisFrame;
			break;
			case MovementShape.Arc:
				// The angle rises to PI/2 over the first half of the life and to PI over the
				// second, at PI/lifetime radians per second. Height therefore peaks midway and
				// ends back at the start's y; the target's y is not used.
				if(remainingLifetime >= totalLifetime/2)
				{
					posThisFrame = Vector3.MoveTowards(transform.position, new Vector3(targetPos.x, transform.position.y, targetPos.z), (Vector3.Distance(originPos, targetPos) / totalLifetime)  * Time.deltaTime);
					arcNumber = Mathf.MoveTowards(arcNumber, Mathf.PI / 2, (Mathf.PI / totalLifetime) * Time.deltaTime);
				}
				else
				{
					posThisFrame = Vector3.MoveTowards(transform.position, new Vector3(targetPos.x, transform.position.y, targetPos.z), (Vector3.Distance(originPos, targetPos) / totalLifetime) * Time.deltaTime);
					arcNumber = Mathf.MoveTowards(arcNumber, Mathf.PI, (Mathf.PI / totalLifetime) * Time.deltaTime);
				}
				posThisFrame.y = originPos.y + (Mathf.Sin(arcNumber) * maxYOffset);
				transform.position = posThisFrame;
			break;
			case MovementShape.SineWave:
				// This y only shapes the MoveTowards step; the next line replaces it with a wave
				// about the start's y, driven by Time.time at 25 radians per second.
				posThisFrame = Vector3.MoveTowards(transform.position, new Vector3(targetPos.x, Mathf.Sin((targetPos.y + maxYOffset) * Time.time), targetPos.z), (Vector3.Distance(originPos, targetPos) / totalLifetime) * Time.deltaTime);
				posThisFrame.y = originPos.y + (Mathf.Sin(Time.time * 25) * maxYOffset);
				transform.position = posThisFrame;
			break;
		}

		transform.Rotate(0, 0, spinSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Each leg takes half the lifetime, so speeds are doubled: a 50-unit gap with a 1-second life
	/// moves at 100 units per second out and back.
	/// </summary>
	private void TweenTowardTargetThenReturnToOrigin()
	{
		switch(moveShape)
		{
			case MovementShape.Linear:
				if(remainingLifetime >= totalLifetime / 2)
				{
					posThisFrame = Vector3.MoveTowards(transform.position, targetPos, (Vector3.Distance(originPos, targetPos) / totalLifetime) * 2 * Time.deltaTime);
				}
				else
				{
					posThisFrame = Vector3.MoveTowards(transform.position, originPos, (Vector3.Distance(originPos, targetPos) / totalLifetime) * 2 * Time.deltaTime);
				}
				transform.position = posThisFrame;
			break;
			case MovementShape.Arc:
				// Over the outward and return trips the arc angle goes 0 to PI and back toward
				// PI/2 then PI, giving a hump on each leg; each leg takes half the lifetime, so
				// both rates are doubled as in the linear shape.
				if(remainingLifetime >= totalLifetime * 0.75f)
				{
					posThisFrame = Vector3.MoveTowards(transform.position, new Vector3(targetPos.x, transform.position.y, targetPos.z), (Vector3.Distance(originPos, targetPos) / totalLifetime) * 2 * Time.deltaTime);
					arcNumber = Mathf.MoveTowards(arcNumber, Mathf.PI / 2, (Mathf.PI / totalLifetime) * 2 * Time.deltaTime);
				}
				else if(remainingLifetime >= totalLifetime * 0.5f)
				{
					posThisFrame = Vector3.MoveTowards(transform.position, new Vector3(targetPos.x, transform.position.y, targetPos.z), (Vector3.Distance(originPos, targetPos) / totalLifetime) * 2 * Time.deltaTime);
					arcNumber = Mathf.MoveTowards(arcNumber, Mathf.PI, (Mathf.PI / totalLifetime) * 2 * Time.deltaTime);
				}
				else if(remainingLifetime >= totalLifetime * 0.25f)
				{
					posThisFrame = Vector3.MoveTowards(transform.position, new Vector3(originPos.x, transform.position.y, originPos.z), (Vector3.Distance(originPos, targetPos) / totalLifetime) * 2 * Time.deltaTime);
					arcNumber = Mathf.MoveTowards(arcNumber, Mathf.PI / 2, (Mathf.PI / totalLifetime) * 2 * Time.deltaTime);
				}
				else
				{
					posThisFrame = Vector3.MoveTowards(transform.position, new Vector3(originPos.x, transform.position.y, originPos.z), (Vector3.Distance(originPos, targetPos) / totalLifetime) * 2 * Time.deltaTime);
					arcNumber = Mathf.MoveTowards(arcNumber, Mathf.PI, (Mathf.PI / totalLifetime) * 2 * Time.deltaTime);

				}
				posThisFrame.y = originPos.y + (Mathf.Sin(arcNumber) * maxYOffset);
				transform.position = posThisFrame;
			break;
			case MovementShape.SineWave:
				if(remainingLifetime >= totalLifetime / 2)
				{
					posThisFrame = Vector3.MoveTowards(transform.position, new Vector3(targetPos.x, transform.position.y, targetPos.z), (Vector3.Distance(originPos, targetPos) / totalLifetime) * 2 * Time.deltaTime);
				}
				else
				{
					posThisFrame = Vector3.MoveTowards(transform.position, new Vector3(originPos.x, transform.position.y, originPos.z), (Vector3.Distance(originPos, targetPos) / totalLifetime) * 2 * Time.deltaTime);
				}

				posThisFrame.y = originPos.y + (Mathf.Sin(Time.time * 25) * maxYOffset);
				transform.position = posThisFrame;
			break;
		}
		
		transform.Rotate(0, 0, spinSpeed * Time.deltaTime);
	}
	

    /// <summary>
    /// The spawner calls this right after Instantiate. The lifetime covers the whole flight, and
    /// ready lets Update start moving the object.
    /// </summary>
    public void Setup(float newLifetime, Vector3 newTargetPos)
    {
		targetPos = newTargetPos;
		targetPos.z = -5;	//Locks to a single plane.
		totalLifetime = newLifetime;
		remainingLifetime = totalLifetime;
		ready = true;
    }
}
