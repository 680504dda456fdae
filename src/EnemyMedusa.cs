/*
 * Enemy that flies left at hSpeed while bobbing on a sine wave. It hurts the player on contact; an
 * axe hit only calls onDeath, which scores it and freezes it in place.
 */
using UnityEngine;

public class EnemyMedusa : Enemy 
{
	///////////////////////// Editor Instance /////////////////////////
	public SingleUnityLayer playerLayer;
	public SingleUnityLayer axeLayer;
	
	public float hSpeed = 8.0f;
	public float vMaxHeight = 2;
	public float vOscillationSpeed = 0.4f;
	///////////////////////////////////////////////////////////////////
	
	float time_;
	
	//////////////////////////// Virtuals /////////////////////////////
	protected override Vector3 onUpdate(Vector3 actPosition) {
		time_ += Time.deltaTime;
		
		actPosition.x -= hSpeed * Time.deltaTime;
		// y is absolute rather than relative to the spawn point. One full bob lasts twice
		// vOscillationSpeed, 0.8 s by default, and spans -2 to 2.
		actPosition.y = Mathf.Sin( time_ / vOscillationSpeed * Mathf.PI) * vMaxHeight;
		
		return base.onUpdate( actPosition);
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	void OnCollisionEnter( Collision c) {
		if (c.gameObject.layer == playerLayer.LayerIndex) {
			
			c.collider.gameObject.GetComponent<PlayerLife>().decrease();
		}
		else if (c.gameObject.layer == axeLayer.LayerIndex) {
			onDeath();
		}
	}
	
	void deathAnimationEnd() {
		Destroy( this.gameObject);
	}
}
