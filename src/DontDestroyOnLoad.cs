using UnityEngine;

/// <summary>
/// ResetAllObjects finds objects by this component and destroys them.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour {
	
	void Awake () {
		//let this object persist across levels
		DontDestroyOnLoad(transform.gameObject);
	}
}
