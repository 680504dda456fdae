/*
 * Enemy that runs left at hSpeed and hurts the player on contact. An axe hit plays a sound and the
 * death animation, then scores through onDeath. It also removes the collider and starts a
 * coroutine that keeps it moving left at hSpeed, because onDeath halts the base movement.
 */
using UnityEngine;
using System.Collections;

public class EnemyRusher : Enemy 
{
	///////////////////////// Editor Instance /////////////////////////
	public SingleUnityLayer playerLayer;
	public SingleUnityLayer axeLayer;
	
	public AudioSource audioSource;
	public AudioClip hitClip;

	public float hSpeed = 10.0f;
	///////////////////////////////////////////////////////////////////
	
	protected override Vector3 onUpdate(Vector3 actPosition) {
		actPosition.x -= hSpeed * Time.deltaTime;
		
		return base.onUpdate( actPosition);
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	void OnCollisionEnter( Collision c) {
		if (c.gameObject.layer == playerLayer.LayerIndex) {
			
			c.collider.gameObject.GetComponent<PlayerLife>().decrease();
		}
		else if (c.gameObject.layer == axeLayer.LayerIndex) {
			audioSource.PlayOneShot(hitClip);
			
			this.gameObject.GetComponent<Animator>().Play("Paladin - Death");
			
			onDeath();
			// Without a collider the enemy gets no later contacts, so it cannot score or hurt
			// again.
			Destroy( this.gameObject.GetComponent<Collider>());	
			
			StartCoroutine("keepOnMovingWhileDying_");
		}	
	}
	
	void deathAnimationEnd() {
		// Stops the slide by the same name that started it; the object stays in the scene.
		StopCoroutine("keepOnMovingWhileDying_");
	}
	
	IEnumerator keepOnMovingWhileDying_() {
		
		while (true) {
			gameObject.transform.position += new Vector3( -hSpeed * Time.deltaTime, 0, 0);
			
			yield return 0;
		}
	}
}
