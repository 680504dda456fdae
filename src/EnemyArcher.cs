/*
 * Enemy that walks left at hSpeed through the base onUpdate and hurts the player on contact. An
 * axe hit plays a sound and the death animation, then scores through onDeath. It also removes the
 * collider and starts a coroutine that keeps it sliding left at hDeathSpeed, because onDeath halts
 * the base movement.
 */
using UnityEngine;
using System.Collections;

public class EnemyArcher : Enemy {

	///////////////////////// Editor Instance /////////////////////////
	public SingleUnityLayer playerLayer;
	public SingleUnityLayer axeLayer;

	public AudioSource audioSource;
	public AudioClip hitClip;

	public GameObject arrow;
	public float hSpeed = 10.0f;
	public float hDeathSpeed = 5.0f;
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
			
			this.gameObject.GetComponent<Animator>().Play("Archer - Death");
			
			onDeath();
			// Without a collider the archer gets no later contacts, so it cannot score or hurt
			// again.
			Destroy( this.gameObject.GetComponent<Collider>());
			
			StartCoroutine("keepOnMovingWhileDying_");
		}	
	}

	/// <summary>
	/// Stops only the slide; the archer object stays in the scene.
	/// </summary>
	void deathAnimationEnd() {
		StopCoroutine("keepOnMovingWhileDying_");
	}

	IEnumerator keepOnMovingWhileDying_() {

		while (true) {
			gameObject.transform.position += new Vector3( -hDeathSpeed * Time.deltaTime, 0, 0);
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// Fires an arrow only while some camera renders the archer, placed up and to the left of its
	/// position.
	/// </summary>
	public void spawnArrow() {
		if (this.gameObject.GetComponent<Renderer>().isVisible) {
			Instantiate( arrow, this.gameObject.transform.position + new Vector3( -0.4f,0.9f,0), arrow.transform.rotation);
		}
	}
}
