/*
 * Level controller reached through instance(), which finds and caches the GameRuler on the main
 * camera. It holds the state that Player reads, keeps the score and chicken counters with their
 * text, and fills and shows the score board. On wake it resets time scale, hides the player and UI
 * until endIntro, and plays a help clip after half a second. Scene changes are passed to
 * GlobalGame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameRuler : MonoBehaviour 
{
	public enum State {
		Normal,
		Boss,
		End,
	};
	
	static private GameRuler gr_;
	
	public State state = State.Normal;
	
	public GameObject player;
	public GameObject ui;
	
	[Header("Score")]
	public Text scoreText;
	private float score_ = 0;
	public Text chickenScoreText;
	private float chickenScore_ = 0;
	
	public GameObject scoreBoard;
	
	public Text scoreBoardScore;
	public Text scoreBoardChicken;
	
	public AudioSource audioSource;
	public AudioClip kingHelpClip;
	
	public static GameRuler instance() {
		// Unity's object check also treats a destroyed component as missing, so the ruler is
		// looked up again after a reload.
		if (!gr_) {
			var obj = Camera.main.gameObject;
			gr_ = obj.GetComponent<GameRuler>();
		}
		return gr_;
	}
	
	//////////////////////////// Virtuals /////////////////////////////
	void Awake() {
		// Player's death sequence sets the time scale to 0.25, so it is reset here for the new
		// level.
		Time.timeScale = 1;
		
		// The player and UI stay hidden while the intro camera runs, until endIntro.
		player.SetActive(false);
		ui.SetActive(false);
		
		StartCoroutine("kingHelp_");
	}
	
	//////////////////////////////////////////////////////////////////
	
	public void endGame() {
		GlobalGame.instance().goToGame();
	}
	
	public void endGameSlowly() {
		GlobalGame.instance().goToGameSlowly();
	}
	
	public void restartLevel() {
		GlobalGame.instance().goToGame();
	}
	
	public void goToMenu() {
		GlobalGame.instance().goToMenu();
	}
	
	public void goToMenuSlowly() {
		GlobalGame.instance().goToMenuSlowly();
	}
	
	///////////////////////////////////////////////////////////////////
	
	public void endIntro() {
		player.SetActive(true);
		ui.SetActive(true);
	}
	
	public void addScore(float s) {
		score_ += s;
		
		// Shown as a whole number: 150.7 displays as 150.
		scoreText.text = "" + Mathf.FloorToInt(score_);
	}
	
	public float getScore() {
		return score_;
	}
	
	///////////////////////////////////////////////////////////////////
	
	public void addChicken() {
		++chickenScore_;
		
		chickenScoreText.text = "" + Mathf.FloorToInt(chickenScore_);
	}
	
	public float getChicken() {
		return chickenScore_;
	}	
	
	public void showScore() {
		scoreBoardScore.text = "" + Mathf.FloorToInt(score_);
		scoreBoardChicken.text = "" + Mathf.FloorToInt(chickenScore_);
		
		scoreBoard.SetActive(true);
	}
	
	///////////////////////////////////////////////////////////////////
	
	IEnumerator kingHelp_() {
		yield return new WaitForSeconds(0.5f);
		
		audioSource.PlayOneShot(kingHelpClip);		
	}
}
