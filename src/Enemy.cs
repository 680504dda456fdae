/*
 * Base for enemies: each frame Update passes a copy of the current position to the overridable
 * onUpdate and writes back whatever it returns. onDeath adds scoreOnDeath to the GameRuler score,
 * and adds a chicken when isChicken is set.
 */
using UnityEngine;

public class Enemy : MonoBehaviour 
{	
	////////////////////////// ENEMIES /////////////////////////////

	public float scoreOnDeath = 100;

	public bool isChicken = false;

	private bool isDead_ = false;
	
//////////////////////////////////////////////////////////////////

	void Update() {		
		// Once onDeath has run, onUpdate is no longer called, so subclass movement stops.
		if (isDead_) {
			return;
		}
		
		this.gameObject.transform.position = onUpdate(new Vector3( this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z));
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	protected virtual Vector3 onUpdate(Vector3 actPosition) {
		return actPosition;
	}
	
	protected virtual void onDeath() {
		GameRuler.instance().addScore(scoreOnDeath);
		if (isChicken) {
			GameRuler.instance().addChicken();
		}
		isDead_ = true;
	}
}
