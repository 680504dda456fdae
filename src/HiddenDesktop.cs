/*
 * Destroys its own GameObject immediately on Awake, before it reaches Start.
 */
using UnityEngine;

public class HiddenDesktop: MonoBehaviour {
	void Awake() {
		DestroyImmediate(gameObject);
	}
}
