/*
 * Arrow that flies in an arc: it moves left at hSpeed, rises by vSpeed_ while that speed decays
 * downward, and tilts from angle_ toward 90 degrees. It hurts the player on contact and destroys
 * itself once no camera renders it.
 */
using UnityEngine;

public class EnemyArrow : Enemy 
{
	
	///////////////////////// Editor Instance /////////////////////////
	public SingleUnityLayer playerLayer;

	public float hSpeed = 10.0f;
	private float vSpeed_ = 4.0f;
	private float angle_ = -20.0f;
	///////////////////////////////////////////////////////////////////

	protected override Vector3 onUpdate(Vector3 actPosition) {
		if (!this.gameObject.GetComponent<Renderer>().isVisible) {
			
			Destroy( this.gameObject);
			
			return base.onUpdate(actPosition);
		}
		
		// Movement
		actPosition.x -= hSpeed * Time.deltaTime;
		
		actPosition.y += vSpeed_ * Time.deltaTime;
		
		gameObject.transform.eulerAngles = new Vector3( gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, angle_);
		
		// vSpeed_ drops 27 per second and is capped at -8, e.g. starting from 4 it hits -8 after
		// about 0.44 s.
		vSpeed_ -= 27 * Time.deltaTime;
		if (-8 > vSpeed_) {
			vSpeed_ = -8;
		}
		
		// The tilt grows 115 degrees per second from -20 and reaches the 90 cap after about 0.96
		// s.
		angle_ += 115 * Time.deltaTime;
		if (90 < angle_) {
			angle_ = 90;
		}
		
		return base.onUpdate(actPosition);
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	void OnCollisionEnter( Collision c) {
		if (c.gameObject.layer == playerLayer.LayerIndex) {
			
			c.collider.gameObject.GetComponent<PlayerLife>().decrease();
		}
	}
}
