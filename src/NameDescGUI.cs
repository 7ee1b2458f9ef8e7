/*
 * Shows a name and a description in two text meshes by moving their parent object to an active
 * spot, and clears and hides them at start.
 */
using UnityEngine;

public class NameDescGUI : MonoBehaviour {
	public GameObject nameDescObject;

	public Transform activePos;
	public Transform hiddenPos;

	public TextMesh nameText;
	public TextMesh descText;
	
	void Start (){
		HideAll ();
	}

	/// <summary>
	/// With the empty defaults, a call with no arguments shows a blank panel.
	/// </summary>
	public void ShowNewSelection (string newNameStr = "", string newDescStr = "") {
		nameText.text = newNameStr;
		descText.text = newDescStr;
		nameDescObject.transform.position = activePos.position;
	}

	public void HideAll () {
		nameText.text = string.Empty;
		descText.text = string.Empty;
		nameDescObject.transform.position = hiddenPos.position;
	}
}
