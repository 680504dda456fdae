/*
 * Destroys this object once no camera renders it and it lies left of the screen's left edge.
 */
using UnityEngine;

public class DieOnExitScreen2D : MonoBehaviour {
	private Renderer sprite_;

	void Awake() {
		sprite_ = gameObject.GetComponent<Renderer>();
	}

	void Update () {
		// World x of screen pixel (0,0), the left edge of the main camera's view.
		var camPos = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).x;
		if (!sprite_.isVisible) {
			if (camPos > gameObject.transform.position.x) {
				Destroy(gameObject);
			}
		}
	}
}
