using UnityEngine;

public class GuiBattleText : MonoBehaviour {
	public TextMesh battleText;
	public Renderer battleTextBackground;


	void Awake() {
		Hide();
	}

	/// <summary>
	/// Text hides itself 1.4 seconds after each call; an earlier pending Hide can cut a later
	/// message short.
	/// </summary>
	public void SetNewAttackText( string newText = "") {
		battleTextBackground.renderer.enabled = true;
		battleText.text = newText;
		Invoke("Hide", 1.4f);
	}
	public void Hide() {
		battleTextBackground.renderer.enabled = false;
		battleText.text = string.Empty;
	}


}
