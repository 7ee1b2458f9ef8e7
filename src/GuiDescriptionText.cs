/*
 * Shows a title and description panel. SetNewText turns both backgrounds on and sets both texts,
 * and they stay until Hide clears them, which Awake does at start.
 */
using UnityEngine;

public class GuiDescriptionText : MonoBehaviour {
	public TextMesh titleText;
	public TextMesh descText;
	public Renderer titleBackground;
	public Renderer descBackground;


	void Awake() {
		Hide();
	}

	public void SetNewText( string newTitleText = "", string newDescText = "") {
		titleBackground.renderer.enabled = true;
		descBackground.renderer.enabled = true;
        titleText.text = newTitleText;
        descText.text = newDescText;
	}
    public void Hide() {
        titleBackground.renderer.enabled = false;
        descBackground.renderer.enabled = false;
        titleText.text = string.Empty;
        descText.text = string.Empty;
    }


}
