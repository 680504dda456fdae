/*
 * Boss that slides in from the right to finalHPosition, then loops two attack phases. The first is
 * a fan of small balls with one random gap; the second fires numberOfBalls balls at random angles,
 * timeBetweenScatter apart. An axe hit costs one life and starts a blinking window in which
 * further axe hits are ignored. The last life scores through onDeath, calls zoneGroup.unInfinite,
 * stops every coroutine, and runs an exploding drift before destroying the boss. Player contact
 * calls PlayerLife.decrease.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyBossHero : Enemy
{
	///////////////////////// Editor Instance /////////////////////////

	public AudioSource audioSource;
	public AudioSource fxAudioSource;

	public SingleUnityLayer playerLayer;
	public SingleUnityLayer axeLayer;
	
	public AudioClip ballClip;
	public AudioClip explosionClip;
	public AudioClip hitClip;
	public AudioClip deathClip;

	public GameObject smallBall;
	public GameObject bigBall;
	
	public float finalHPosition;
	public float finalHPositionMovementSpeed = 2;
	public int life = 3;
	
	public int numberOfBalls = 5;
	public float timeBetweenPhases = 0.4f;
	public float timeBetweenScatter = 0.15f;
	public float timeForMouthToOpen = 0.45f;
	
	public float invulnerabilityTime = 1.0f;
	public float slowBlinkTimePadd = 0.12f;
	public float fastBlinkTimePadd = 0.08f;
	
	public GameObject explosionPrefab;

	public ZoneGroup zoneGroup;
	
	/////////////////////////// Member /////////////////////////////
	
	private bool readyToFight_ = false;
	/// <summary>
	/// True for the whole blinking coroutine; while it is set, axe collisions change nothing.
	/// </summary>
	private bool isInvulnerable_ = false;
	
	/////////////////////////////////////////////////////////////////

	void Start() {
		
		StartCoroutine("moveToScreen_");
	}
	
	/// <summary>
	/// Adds no movement of its own; position changes come from the coroutines.
	/// </summary>
	protected override Vector3 onUpdate(Vector3 actPosition) {
		
		return base.onUpdate( actPosition);
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	void OnCollisionEnter (Collision c) {
		if (c.gameObject.layer == playerLayer.LayerIndex) {
			
			c.collider.gameObject.GetComponent<PlayerLife>().decrease();
		}
		else if (c.gameObject.layer == axeLayer.LayerIndex && !isInvulnerable_) {
			--life;
			
			// Later axe hits drive life below zero and match neither branch, so the death sequence
			// runs once.
			if (0 == life) {
				audioSource.PlayOneShot(deathClip);
				onDeath();
				
				zoneGroup.unInfinite();
				
				// Ends the attack loop and the entry slide so the death drift runs alone.
				StopAllCoroutines();
				
				StartCoroutine("dieLikeAPig_");
			}
			else if (0 < life) {
				audioSource.PlayOneShot(hitClip);
				this.gameObject.GetComponent<Animator>().Play("BossHero - Hit");
				// Hits are ignored until this window ends, so blink windows never overlap.
				StartCoroutine(invulnerable());	
			}			
		}
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	IEnumerator moveToScreen_() {		
		while (true) {
			// Snaps to finalHPosition when the next step would pass it. E.g. x 10.03, speed 2,
			// deltaTime 0.02: 10 > 9.99, so x becomes exactly 10.
			if (finalHPosition > this.gameObject.transform.position.x - finalHPositionMovementSpeed * Time.deltaTime) {
				this.gameObject.transform.position = new Vector3( finalHPosition, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
				break;
			}
			this.gameObject.transform.position -= new Vector3( finalHPositionMovementSpeed, 0, 0) * Time.deltaTime;
			yield return 0;
		}
		
		readyToFight_ = true;
		// Attacks begin only after the boss has arrived.
		StartCoroutine( "spawnSmallBalls_");
	}
	
	IEnumerator spawnSmallBalls_() {
		float lastTime = 0;
		
		float startAngle = -190;
		float endAngle = -85;
		
		string state = "shotgun";
		int scatterTime = 0;
		int maxScatterTime = numberOfBalls;
		
		while (true) {
			switch (state) {
				case "shotgun": {
					this.gameObject.GetComponent<Animator>().Play("BossHero - Attack");
						
					yield return new WaitForSeconds(timeForMouthToOpen);
					
					float actAngle = startAngle;
					// The int Random.Range excludes its upper bound, so the skipped slot is 1 to
					// numberOfBalls-2. With 5 balls that is slot 1, 2 or 3 of slots 0 to 5, never
					// the first or the last two.
					int idxToSkip = Random.Range(1, numberOfBalls-1);
					for (int i = 0; endAngle > actAngle; ++i) {
						fxAudioSource.PlayOneShot(ballClip);
						
						if (idxToSkip != i) {
							GameObject ball = Instantiate( smallBall, gameObject.transform.position + new Vector3(-0.48f,2.30f,0), Quaternion.identity) as GameObject;
							ball.GetComponent<EnemyBall>().speed = setVectorFromAngle_( actAngle, ball.GetComponent<EnemyBall>().speed.magnitude);
							
							lastTime = Time.timeSinceLevelLoad;
						}
						
						// Step is 105 / (numberOfBalls + 1); with 5 balls it is 17.5 degrees,
						// giving six slots from -190 to -102.5 and five balls after the skip. The
						// sound plays on the skipped slot as well.
						actAngle += Mathf.Abs(startAngle - endAngle) / (numberOfBalls + 1);
						
						// One slot per frame, so the fan spreads over several frames.
						yield return 0;
					}
					
					state = "scatter";
					// With lastTime at 0, the first scatter shot fires on the first check once the
					// level has run past timeBetweenScatter.
					lastTime = 0;
					
					yield return new WaitForSeconds(timeBetweenPhases);
					
					this.gameObject.GetComponent<Animator>().Play("BossHero - Attack Long 1");
					
					yield return new WaitForSeconds(timeForMouthToOpen);
					
				}
					break;
				case "scatter": {
                    if (timeBetweenScatter <= Time.timeSinceLevelLoad - lastTime)
					{
                        fxAudioSource.PlayOneShot(ballClip);
						
						GameObject ball = Instantiate( smallBall, gameObject.transform.position + new Vector3(-0.48f,2.30f,0), Quaternion.identity) as GameObject;
						// The float Random.Range can return any angle from -190 to -85, the same
						// span as the fan.
						ball.GetComponent<EnemyBall>().speed = setVectorFromAngle_( Random.Range( startAngle, endAngle), ball.GetComponent<EnemyBall>().speed.magnitude);
						
						lastTime = Time.timeSinceLevelLoad;
						
						++scatterTime;
						// After maxScatterTime balls the loop pauses, then returns to the fan.
						if (maxScatterTime <= scatterTime) {
							scatterTime = 0;
							
							state = "shotgun";
							lastTime = 0;
							
							yield return new WaitForSeconds(timeBetweenPhases);
						}
					}					
				}
					break;
			}
			
			yield return 0;
		}
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	IEnumerator invulnerable() {
		isInvulnerable_ = true;
		
		float startTime = Time.timeSinceLevelLoad;
		Color prevColor = this.gameObject.GetComponent<Renderer>().material.color;
		
		// No blinking for the first 9% of invulnerabilityTime, 0.09 s with the default 1 s.
		while (invulnerabilityTime * 0.09f > Time.timeSinceLevelLoad - startTime) {
			yield return 0;
		}
		
		// Each slow cycle takes twice slowBlinkTimePadd, 0.24 s by default, and only its start is
		// checked, so this phase can run past the 60% mark.
		while (invulnerabilityTime * 0.6f > Time.timeSinceLevelLoad - startTime) {			
			yield return new WaitForSeconds(slowBlinkTimePadd);
			this.gameObject.GetComponent<Renderer>().material.color = new Color( prevColor.r, prevColor.g, prevColor.b, 0.25f);
			
			yield return new WaitForSeconds(slowBlinkTimePadd);
			this.gameObject.GetComponent<Renderer>().material.color = new Color( prevColor.r, prevColor.g, prevColor.b);
		}
		
		// The fast phase runs until invulnerabilityTime, with the same overrun rule at 0.16 s per
		// cycle.
		while (invulnerabilityTime > Time.timeSinceLevelLoad - startTime) {
			yield return new WaitForSeconds(fastBlinkTimePadd);
			this.gameObject.GetComponent<Renderer>().material.color = new Color( prevColor.r, prevColor.g, prevColor.b, 0.25f);
			
			yield return new WaitForSeconds(fastBlinkTimePadd);
			this.gameObject.GetComponent<Renderer>().material.color = new Color( prevColor.r, prevColor.g, prevColor.b);
		}
		
		// Restores the colour saved at the start, whatever the last blink left.
		this.gameObject.GetComponent<Renderer>().material.color = prevColor;
		
		isInvulnerable_ = false;
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	Vector3 setVectorFromAngle_( float angle, float distance) {
		// Turns degrees into a vector of the given length: -180 with length 5 gives (-5, 0, 0),
		// and -90 points straight down.
		return new Vector3( Mathf.Cos( angle / 180 * Mathf.PI), Mathf.Sin( angle / 180 * Mathf.PI), 0) * distance;
	}
	
	IEnumerator dieLikeAPig_() {
		float actTime = 0;
		float realTime = 0;
		float timePerExplosion = 0.08f;
		
		float hSpeed = 0.1f;
		float vSpeed = 0.1f;
		
		// Runs for two seconds of scaled time, drifting up and right with growing speed.
		while (2 > realTime) {
			gameObject.transform.position += new Vector3( hSpeed, vSpeed, 0) * Time.deltaTime;
			hSpeed += 0.6f * Time.deltaTime;
			vSpeed += 2.0f * Time.deltaTime;
			
			
			// Subtracting the interval keeps the remainder, so explosions stay near one per 0.08
			// s, though never more than one per frame.
			if (timePerExplosion <= actTime) {
				Instantiate( explosionPrefab, gameObject.transform.position + new Vector3( Random.Range(-0.7f,0.7f), Random.Range(-0.25f, 1.75f), 0), Quaternion.identity);
				fxAudioSource.PlayOneShot(explosionClip, 1.2f);
				
				actTime -= timePerExplosion;
			}
			
			actTime += Time.deltaTime;
			realTime += Time.deltaTime;
			
			yield return 0;
		}
		
		Destroy( this.gameObject);
	}
}
