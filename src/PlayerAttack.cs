/*
 * When the attack collider touches an enemy-layer object while the player is not jumping, it
 * spawns hitEffect at the first contact point.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour 
{
	///////////////////////// Editor Instance /////////////////////////

	public PlayerControl playerControl;

	public GameObject hitEffect;
	public GameObject jumpHitEffect;
	
	public SingleUnityLayer enemyLayer;
	
	///////////////////////////////////////////////////////////////////
		
	void OnCollisionEnter (Collision c) {
		if (c.gameObject.layer == enemyLayer.LayerIndex) {
			if (!playerControl.isJumping()) {
				// y is fixed at -0.46, so the effect appears at the same height on every hit.
				Instantiate( hitEffect, new Vector3( c.contacts[0].point.x, -0.46f, c.contacts[0].point.z), Quaternion.identity);
			}

		}
	}
}
