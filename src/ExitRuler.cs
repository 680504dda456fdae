/*
 * Asks the application to quit as soon as this component's object wakes.
 */
using UnityEngine;

public class ExitRuler : MonoBehaviour {

	void Awake() {
		Application.Quit();
	}
}
