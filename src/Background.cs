using UnityEngine;

public class Background : MonoBehaviour {

	// Epicentro del Parallax. A más valor, más "movimiento" tiene el fondo respecto al incremento de posición.
	public float parallaxFactor = 1.0f;

	// Para Parallax de mecánica, ver el Player. En ese, se tienen que mover estos objetos.
	private float actualHSpeed_;

//////////////////////////////////////////////////////////////////////////

	public float getActualHSpeed() {
		return actualHSpeed_;
	}

	/// <summary>
	/// Stores the raw horizontal step before scaling; a parallaxFactor of 0.5 with a step of -0.1
	/// moves the object -0.05.
	/// </summary>
	public void move(Vector3 mvt) {
		actualHSpeed_ = mvt.x;
		this.gameObject.transform.position += mvt * parallaxFactor;
	}
}
