using UnityEngine;

public class GuiBattleText : MonoBehaviour {
	public TextMesh battleText;
	public Renderer battleTextBackground;


	void Awake() {
		Hide();
	}

	/// <summary>
	/// Text hides itself 1.4 seconds after the latest call; an earlier pending Hide is cancelled.
	/// </summary>
	public void SetNewAttackText( string newText = "") {
		battleTextBackground.renderer.enabled = true;
		battleText.text = newText;
		CancelInvoke("Hide");
		Invoke("Hide", 1.4f);
	}
	public void Hide() {
		battleTextBackground.renderer.enabled = false;
		battleText.text = string.Empty;
	}


}
