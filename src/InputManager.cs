/*
 * Turns button presses into timed InputEvents and matches them against a fixed table of listeners.
 * Each frame, Update first polls buttons for listeners flagged isMobile. Then treatEvents_ ages
 * the events, promotes held ones to LongPress and drops released ones past eventTTL. Last, isInput
 * checks every listener and logs each match. Events and listeners are linked by name, and isInput
 * consumes the first matching event by default.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class InputManager : MonoBehaviour {
	public enum Motion {
		None,
		Press,
		Swipe,
		LongPress,
		DoublePress
	}

	/// <summary>
	/// Ids come from a static counter shared by every instance, so the first listener created gets
	/// 1 and later ones keep counting up.
	/// </summary>
	public class InputListenerInfo {
		public int id;
		public string name;
		public Motion motion;
		public bool isMobile;

		public InputListenerInfo(string n, Motion m, bool im) {
			name = n;
			motion = m;
			isMobile = im;
			id = getId_();
		}

		private static int actId_ = 0;
		private static int getId_() {
			return ++actId_;
		}
	}

	public class InputEvent {
		public int inputId;
		public int listenerId;
		public string name;
		public Motion motion;
		/// <summary>
		/// Initializers run at construction, so time records when the event was created.
		/// </summary>
		public float time = Time.timeSinceLevelLoad;
		public Vector3 basePosition = new Vector3();
		public Vector3 actualPosition = new Vector3();
		public float hFactor;
		public float vFactor;
		public bool stillPressing;
		public float timePressed;

		public InputEvent(int ii, int li, string n, Motion m, float hf, float vf, bool sp = false, Vector3 bp = new Vector3()) {
			inputId = ii;
			listenerId = li;
			name = n;
			motion = m;
			hFactor = hf;
			vFactor = vf;
			stillPressing = sp;
			basePosition = bp;
		}
	}

	/// <summary>
	/// Both are seconds, compared against timePressed, which grows by Time.deltaTime each frame.
	/// </summary>
	public static float eventTTL = 0.045f;
	public static float minLongPressTime = 0.06f;
	public float minSwipeDelta = 5f;

	public Text tmpTxt;

	List<InputListenerInfo> inputListeners_ = new List<InputListenerInfo>();
	List<InputEvent> inputEvents_ = new List<InputEvent>();

	void Start() {
		// Scales the setting by one percent of the shorter screen side: 5 on a 1920x1080 screen
		// gives 5 × 10.8 = 54 pixels.
		minSwipeDelta *= Mathf.Min(Screen.width, Screen.height) / 100f;

		inputListeners_.Add(new InputListenerInfo("Jump",      Motion.Press     , false));
		inputListeners_.Add(new InputListenerInfo("Jump",      Motion.Press     , true));
		inputListeners_.Add(new InputListenerInfo("Jump",      Motion.LongPress , false));
		inputListeners_.Add(new InputListenerInfo("Jump",      Motion.LongPress , true));
		inputListeners_.Add(new InputListenerInfo("DashRight", Motion.DoublePress,true));
		inputListeners_.Add(new InputListenerInfo("DashRight", Motion.Swipe     ,true));
	}

	void Update () {
		foreach (InputListenerInfo ili in inputListeners_) {
			if (ili.isMobile) {
				processKeyboardInput_(ili);
			}
		}

		treatEvents_();

		foreach (InputListenerInfo ili in inputListeners_) {
			if (isInput(ili)) {
				Debug.Log(ili.id+" "+ili.name+" "+ili.motion+" "+ili.isMobile+" ");
			}
		}
	}

	void processKeyboardInput_(InputListenerInfo ili) {
		if (Input.GetButtonDown(ili.name)) {
			// New events start as Motion.None with stillPressing true, and inputId is always 0
			// here.
			inputEvents_.Add(new InputEvent(0, ili.id, ili.name, Motion.None, 1f, 1f, true));
		}
		if (Input.GetButtonUp(ili.name)) {
			foreach (InputEvent ie in inputEvents_) {
				if (ili.name == ie.name && ili.id == ie.listenerId && ie.stillPressing == true) {
					ie.stillPressing = false;
					ie.timePressed += Time.deltaTime;
					// A release under minLongPressTime makes the event a Press, while a longer
					// hold keeps the LongPress set by treatEvents_.
					if (minLongPressTime > ie.timePressed) {
						ie.motion = Motion.Press;
					}
				}
			}
		}
	}

	void treatEvents_() {
		int i = 0;
		// The index advances only when nothing was removed, so the element shifted into slot i is
		// not skipped.
		while (inputEvents_.Count > i) {
			InputEvent it = inputEvents_[i];
			if (eventTTL < it.timePressed && !it.stillPressing) {
				inputEvents_.RemoveAt(i);
			} else {
				++i;
			}
			// This also runs for released events, so a long hold stays LongPress after release.
			if (minLongPressTime <= it.timePressed) {
				it.motion = Motion.LongPress;
			}
			it.timePressed += Time.deltaTime;
		}
	}

	/// <summary>
	/// Only Press and LongPress listeners can match, by name and motion. The matched event is removed
	/// unless removeOnFind is false.
	/// </summary>
	public bool isInput(InputListenerInfo ili, bool removeOnFind = true) {
		Debug.Log(inputEvents_.Count);
		if (inputEvents_.Count != 0) {
			string s = string.Empty;
			foreach (InputEvent ie in inputEvents_) {
				s += ie.name+" "+ie.stillPressing;
			}
			Debug.Log(s);
		}
		switch (ili.motion) {
			case Motion.Press:
			case Motion.LongPress:
				foreach (InputEvent ie in inputEvents_) {
					// Matching uses name and motion only, not listener id, so with the table in
					// Start the first Jump listener consumes an event the later one would also
					// match. Returning right after Remove stops the enumeration over the changed
					// list.
					if (ie.motion == ili.motion && ili.name == ie.name) {
						if (removeOnFind) {
							inputEvents_.Remove(ie);
						}
						return true;
					}
				}
				break;
		}

		return false;
	}
}
