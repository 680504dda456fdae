/*
 * Holds one tag string editable in the inspector, defaulting to Untagged, and Set stores any
 * string unchecked.
 */
using UnityEngine;

[System.Serializable]
public class SingleUnityTag {
	[SerializeField]
    private string m_TagValue = "Untagged";

	public string TagValue {
		get {
			return m_TagValue;
		}
	}

	public void Set(string _tagValue) {
		m_TagValue = _tagValue;
	}
}
