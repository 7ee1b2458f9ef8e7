/*
 * Draws the player's numbers and bars. UpdateStatsText writes each value to its text mesh, then
 * resizes and shifts each bar against its full-length frame. HP and JP fill by value over max, SP
 * against a fixed 50, and impulse against 100.
 */
using UnityEngine;

public class GuiPlayerStats : MonoBehaviour {

	public TextMesh hp;
	public TextMesh maxHp;
	public TextMesh jp;
	public TextMesh maxJp;
	public TextMesh sp;
	public TextMesh coins;

	public GameObject hpBar;
	public GameObject jpBar;
	public GameObject spBar;
	public GameObject impulseBar;
	
	public GameObject maxHpBar;
	public GameObject maxJpBar;
	public GameObject maxSpBar;
	public GameObject maxImpBar;

	/// <summary>
	/// Full widths: 3 for the HP, JP and SP bars, 5 for the impulse bar.
	/// </summary>
	float maxBarLength = 3.0f;
	float maxImpBarLength = 5.0f;

	public void UpdateStatsText( int newHP, int newMaxHP, int newJP, int newMaxJP, int newSP, int newCoins, int newImpulse) {
		hp.text = newHP.ToString();
		maxHp.text = newMaxHP.ToString();
		jp.text = newJP.ToString();
		maxJp.text = newMaxJP.ToString();
		sp.text = newSP.ToString();
		coins.text = newCoins.ToString();
		// Each bar scales its width by value/max and shifts left by 5 times the missing length. At
		// 30/60 HP the bar is 1.5 wide and shifted 7.5 left. A max of zero gives an infinite or
		// NaN ratio.
		float ratio = (float) newHP/ (float) newMaxHP;
        maxHpBar.transform.localScale = new Vector3(maxBarLength, 0.2f, 1.0f);
		hpBar.transform.localScale = new Vector3(maxBarLength*ratio, 0.2f, 1.0f);
		hpBar.transform.position = maxHpBar.transform.position + Vector3.left*5*(maxBarLength - ratio*maxBarLength) + Vector3.back;
		ratio = (float) newJP/ (float) newMaxJP;
        maxJpBar.transform.localScale = new Vector3(maxBarLength, 0.2f, 1.0f);
		jpBar.transform.localScale = new Vector3(maxBarLength*ratio, 0.2f, 1.0f);
		jpBar.transform.position = maxJpBar.transform.position + Vector3.left*5*(maxBarLength - ratio*maxBarLength) + Vector3.back;
		// The SP ratio is capped at 1, so 75 SP draws the same full bar as 50.
		ratio = ((float) newSP)/50f;
		if(ratio > 1) {
			ratio = 1f;
		}
        maxSpBar.transform.localScale = new Vector3(maxBarLength, 0.2f, 1.0f);
        spBar.transform.localScale = new Vector3(maxBarLength * ratio, 0.2f, 1.0f);
        spBar.transform.position = maxSpBar.transform.position + Vector3.left * 5 * (maxBarLength - ratio * maxBarLength) + Vector3.back;
        // Impulse is clamped to 100 before the ratio is taken; at 40 the bar is 2 wide and shifted
        // 15 left.
        if (newImpulse > 100) {
            newImpulse = 100;
        }
		ratio = ((float) newImpulse)/100f;
        maxImpBar.transform.localScale = new Vector3(maxImpBarLength, 0.2f, 1.0f);
        impulseBar.transform.localScale = new Vector3(maxImpBarLength * ratio, 0.2f, 1.0f);
        impulseBar.transform.position = maxImpBar.transform.position + Vector3.left * 5 * (maxImpBarLength - ratio * maxImpBarLength) + Vector3.back;
    }
}
