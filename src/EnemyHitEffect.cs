/*
 * selfDestruct destroys the whole game object carrying this effect.
 */
using UnityEngine;

public class EnemyHitEffect : MonoBehaviour 
{
	public void selfDestruct() {
		Destroy( this.gameObject);
	}
	
}
