/*
 * Runs the level's motion: in the Normal state the player stays put and every Background moves
 * left by runSpeed each frame; in End they get zero movement. Once an active object tagged Ending
 * comes within 3 units right of the camera, the state becomes End. The player then runs right for
 * five seconds, and the score board appears. die stops player control, plays the death animation
 * in slow motion while drifting left, and shows the score.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour 
{
	///////////////////////// Editor Instance /////////////////////////
	public Vector3 runSpeed = new Vector3( 5,0,0);
	///////////////////////////////////////////////////////////////////
	
	private GameRuler ruler_;
	
	///////////////////////////////////////////////////////////////////
	
	//////////////////////////// Virtuals /////////////////////////////
	void Awake() {
		ruler_ = GameRuler.instance();
	}
	
	void Update() {
		switch (ruler_.state) {
			case GameRuler.State.Normal: { updateNormal_(); } break;
			case GameRuler.State.Boss: { updateBoss_(); } break;
			case GameRuler.State.End: { updateEnd_(); } break;
			default: break;
		}
		
		GameObject end = GameObject.FindWithTag("Ending");
		if (null != end && end.activeInHierarchy && end.activeSelf) {
			// E.g. Ending at x 12.5 with the camera at 10 gives 2.5 < 3, which triggers the end.
			if (GameRuler.State.End != ruler_.state && 3 > end.transform.position.x - Camera.main.gameObject.transform.position.x) {
				GameRuler.instance().state = GameRuler.State.End;
				
				// The state is End from here on, so this runs once and the coroutine starts once.
				StopCoroutine("moveEnding_");
				StartCoroutine("moveEnding_");
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////
	
	public void die() {
		// The control component is optional, so it is stopped only if present.
		PlayerControl s = this.gameObject.GetComponent<PlayerControl>();
		if (null != s) {
			s.stopAbilityToControl();
		}
		
		this.gameObject.GetComponent<Animator>().Play("Goblin - Death");
		
		StartCoroutine( "moveWithBackground_");
		
		GameRuler.instance().showScore();
	}
	
	IEnumerator moveWithBackground_() {
		// Slows all scaled time to a quarter; GameRuler.Awake sets it back to 1.
		Time.timeScale = 0.25f;
		while (true) {
			this.gameObject.GetComponent<Animator>().Play("Goblin - Death");
			this.gameObject.transform.position -= (runSpeed + new Vector3(0,0,0)) * Time.deltaTime;
			yield return 0;
		}
	}
	
	IEnumerator moveEnding_() {
		float startTime = Time.timeSinceLevelLoad;
		
		if (null != this.gameObject.GetComponent<PlayerControl>()) {
			this.gameObject.GetComponent<PlayerControl>().stopAbilityToControl();
		}
		
		while (true) {
			this.gameObject.transform.position += runSpeed * Time.deltaTime;
			
			// Counted in level time, which runs slower if the time scale was lowered.
			if (5 <= Time.timeSinceLevelLoad - startTime) {
				break;
			}
			yield return 0;
		}
		
		GameRuler.instance().showScore();
	}

	///////////////////////////////////////////////////////////////////

	void updateNormal_() {
		// The scene is searched each frame, so backgrounds added later are moved too.
		Background[] backgrounds = FindObjectsOfType<Background>();
		foreach (Background i in backgrounds) {
			i.move(-runSpeed * Time.deltaTime);
		}
	}
	
	void updateBoss_() {
	}

	void updateEnd_() {
		Background[] backgrounds = GameObject.FindObjectsOfType<Background>();
		foreach (Background i in backgrounds) {
			// Zero movement also sets each background's stored horizontal speed to 0.
			i.move(Vector3.zero);
		}
	}
}
