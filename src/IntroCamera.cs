/*
 * Intro camera move. Awake stores the object's placed position and the main camera's zoom as end
 * values, then jumps to startPos and startZoom. Update holds for stayTime, then eases both along
 * their curves over time seconds. At the end it restores the end values, calls GameRuler.endIntro
 * and removes this component.
 */
using UnityEngine;

public class IntroCamera : MonoBehaviour 
{
	[Header("Position")]
	public AnimationCurve positionCurve;
	public Vector3 startPos = new Vector3( 0, 0, 0);
	private Vector3 endPos_;
	
	[Header("Zoom")]
	public AnimationCurve zoomCurve;
	public float startZoom = 4.0f;
	private float endZoom_;
	
	public float stayTime = 0;
	public float time = 0;
	
	private float actTime_;
	
	//////////////////////////// Virtuals /////////////////////////////
	
	void Awake () {
		endPos_ = new Vector3( this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
		endZoom_ = Camera.main.orthographicSize;
		
		this.gameObject.transform.position = startPos;
		Camera.main.orthographicSize = startZoom;
	}
	
	void Update() {
		actTime_ += Time.deltaTime;
		
		// Parado
		if (stayTime > actTime_) {
			return;
		}
		
		// Fin
		if (stayTime + time <= actTime_) {
			this.gameObject.transform.position = endPos_;
			Camera.main.orthographicSize = endZoom_;
			
			GameRuler.instance().endIntro();
			
			DestroyImmediate(this);
		}
		else {
			// Progress is (actTime_ - stayTime) / time, e.g. stayTime 1, time 2 and actTime_ 2
			// sample both curves at 0.5.
			this.gameObject.transform.position = startPos + (endPos_ - startPos) * positionCurve.Evaluate((actTime_ - stayTime) / time);
			Camera.main.orthographicSize = startZoom + (endZoom_ - startZoom) * zoomCurve.Evaluate((actTime_ - stayTime) / time);
		}
	}
}
