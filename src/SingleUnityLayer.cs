using UnityEngine;

[System.Serializable]
public class SingleUnityLayer {
	/// <summary>
	/// Serialized so it can be edited in the Inspector. It starts as layer 0, Default.
	/// </summary>
	[SerializeField]
	private int m_LayerIndex = 0;

	public int LayerIndex {
		get {
			return m_LayerIndex;
		}
	}

	public void Set(int _layerIndex) {
		m_LayerIndex = _layerIndex;
	}
}
