/*
 * Ball that starts tiny, grows along sizeCurve to maxSize over timeToMaxSize, and moves by speed
 * each frame. It destroys itself once no camera renders it. On hitting the player it hurts them
 * and plays an explosion animation, after which deathAnimationEnd destroys it.
 */
using UnityEngine;
using System.Collections;

public class EnemyBall : Enemy 
{

	///////////////////////// Editor Instance /////////////////////////
	public AnimationCurve sizeCurve;
	public SingleUnityLayer playerLayer;

	public Vector3 speed = new Vector3(-4.0f,-4.0f,0);
	public float maxSize = 1.0f;
	public float timeToMaxSize = 1.0f;
	///////////////////////////////////////////////////////////////////

	void Awake() {
		// Near-zero scale holds until the growth coroutine, started in Start, sets the first real
		// size.
		gameObject.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
	}
	
	void Start () {
		
		StartCoroutine("makeBallsGrow_");
	}
	
	protected override Vector3 onUpdate(Vector3 actPosition) {
		if (!this.gameObject.GetComponent<Renderer>().isVisible) {
			
			Destroy( this.gameObject);
			
			return base.onUpdate(actPosition);
		}
		
		// Movement
		actPosition += speed * Time.deltaTime;

		return base.onUpdate(actPosition);
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	void OnCollisionEnter( Collision c) {
		if (c.gameObject.layer == playerLayer.LayerIndex) {
			
			c.collider.gameObject.GetComponent<PlayerLife>().decrease();
			
			this.gameObject.GetComponent<Animator>().Play("Small Ball - Explode");
		}
	}
	
	void deathAnimationEnd() {
		Destroy( this.gameObject);
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	IEnumerator makeBallsGrow_() {
		float time = 0;
		
		while (true) {
			// The curve is sampled at time / timeToMaxSize, rising from 0 toward 1, while z stays
			// 1. E.g. timeToMaxSize 1 and time 0.5 sample the curve at 0.5.
			gameObject.transform.localScale = new Vector3( sizeCurve.Evaluate( time / timeToMaxSize) * maxSize, sizeCurve.Evaluate( time / timeToMaxSize) * maxSize, 1);
			
			time += Time.deltaTime;
			if (timeToMaxSize <= time) {
				break;
			}
			yield return 0;
		}
		
		// The loop exits before sampling exactly 1, so the final size is pinned to maxSize here.
		gameObject.transform.localScale = new Vector3( maxSize, maxSize, 1);
	}
	
}
