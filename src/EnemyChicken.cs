/*
 * Chicken that runs left at hSpeed and clucks the first time a camera renders it. Touching either
 * the player or the axe kills it: it plays a death sound and animation, removes its collider and
 * scores through onDeath. deathAnimationEnd then destroys it.
 */
using UnityEngine;

public class EnemyChicken : Enemy 
{
	///////////////////////// Editor Instance /////////////////////////
	public SingleUnityLayer playerLayer;
	public SingleUnityLayer axeLayer;
	
	public AudioSource audioSource;
	private bool liveClipPlayed_ = false;
	public AudioClip liveClip;
	public AudioClip deathClip;

	public float hSpeed = 6.0f;
	///////////////////////////////////////////////////////////////////
	
	protected override Vector3 onUpdate(Vector3 actPosition) {
		actPosition.x -= hSpeed * Time.deltaTime;
		
		// liveClipPlayed_ limits the cluck to one play per chicken.
		if (!liveClipPlayed_ && this.gameObject.GetComponent<Renderer>().isVisible) {
			audioSource.PlayOneShot(liveClip);
			liveClipPlayed_ = true;	
		}
		
		return base.onUpdate( actPosition);
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	void OnCollisionEnter( Collision c) {
		// Unlike the other enemies, player contact does not hurt the player here.
		if (c.gameObject.layer == playerLayer.LayerIndex || c.gameObject.layer == axeLayer.LayerIndex) {
			
			audioSource.PlayOneShot(deathClip);
			
			this.gameObject.GetComponent<Animator>().Play("Chicken - Death");
			
			// With the collider gone the chicken gets no later contacts, so it scores once.
			Destroy( this.gameObject.GetComponent<Collider>());
			
			onDeath();
		}
	}
	
	void deathAnimationEnd() {
		Destroy( this.gameObject);
	}
}
