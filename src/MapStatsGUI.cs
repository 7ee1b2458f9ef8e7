using UnityEngine;

/// <summary>
/// Slides the map stats panel between an idle and an active anchor and draws HP and JP bars scaled
/// to a maximum length.
/// </summary>
public class MapStatsGUI : MonoBehaviour {
	public float moveSpeed;
	public Transform idlePosition;
	public Transform activePosition;

	public GameObject mapGuiObject;

	public TextMesh hpText;
	public TextMesh maxhpText;
	public TextMesh jpText;
	public TextMesh maxjpText;
	public TextMesh coinsText;

	public GameObject hpBar;
	public GameObject jpBar;

	public GameObject maxHpBar;
	public GameObject maxJpBar;

    public float autoPopupLength; // Amount of time GUI will stay out before shutting off.

	float autoPopupRemaining; // Time left next time GUI will pop out.

	bool shiftable; // If GUI can be forced out whenever, used in dungeons.
    bool stuckOpen; //If GUI is being kept permanently open, used in town and shops.

    float maxBarLength = 3;

	// Update is called once per frame
	void Update () {
		if (shiftable || stuckOpen) {
			// Shift, a running auto popup timer or a lock each keep the panel moving toward the
			// active anchor.
			if (Input.GetButton ("LeftShift") || autoPopupRemaining >= 0 || stuckOpen) {
				mapGuiObject.transform.position = Vector3.MoveTowards(mapGuiObject.transform.position, activePosition.position, moveSpeed * Time.deltaTime);
			} else {
				mapGuiObject.transform.position = Vector3.MoveTowards(mapGuiObject.transform.position, idlePosition.position, moveSpeed * Time.deltaTime);
			}
			// Once the timer drops below zero it stops counting down, so the panel returns to idle
			// unless something else holds it out.
			if (autoPopupRemaining >= 0) {
				autoPopupRemaining -= Time.deltaTime;
			}
			if (Input.GetButtonDown("LeftShift")) {
				// Pressing Shift sets the timer to zero, which still counts as active for one more
				// frame before it goes negative.
				autoPopupRemaining = 0;
			}
		} else {
			mapGuiObject.transform.position = Vector3.MoveTowards(mapGuiObject.transform.position, idlePosition.position, moveSpeed * Time.deltaTime);
		}
	}

	public void AutoPopup () {
		// autoPopupLength seconds of forced visibility, counted down in Update; it only has an
		// effect while shiftable or locked.
		autoPopupRemaining = autoPopupLength;
	}

	public void EnableMapGui () {
		shiftable = true;
	}

	public void DisableMapGui () {
		shiftable = false;
	}

    public void Lock () {
        stuckOpen = true;
    }

    public void Unlock () {
        stuckOpen = false;
    }

	public void UpdateStats (int newHP, int newMaxHP, int newJP, int newMaxJP, int newCoins) {
		hpText.text = newHP.ToString ();
		maxhpText.text = newMaxHP.ToString();
		jpText.text = newJP.ToString();
		maxjpText.text = newMaxJP.ToString();
		coinsText.text = newCoins.ToString ();

		// A max of zero gives a division by zero, so callers must pass a positive maximum.
		float hpPercentage = ((float)newHP / (float)newMaxHP);
		maxHpBar.transform.localScale = new Vector3(maxBarLength, 0.2f, 1);
		hpBar.transform.localScale = new Vector3(maxBarLength * hpPercentage, 0.2f, 1);
		// Shifts the shrunk bar left by five units per missing unit of length; at half HP with
		// length 3 it moves 7.5 units left, and Vector3.back draws it in front of the max bar.
		hpBar.transform.position = maxHpBar.transform.position + (Vector3.left * 5) * (maxBarLength - (hpPercentage * maxBarLength)) + Vector3.back;

		float jpPercentage = ((float)newJP / (float)newMaxJP);
		maxJpBar.transform.localScale = new Vector3(maxBarLength, 0.2f, 1);
		jpBar.transform.localScale = new Vector3(maxBarLength * jpPercentage, 0.2f, 1);
        jpBar.transform.position = maxJpBar.transform.position + (Vector3.left * 5) * (maxBarLength - (jpPercentage * maxBarLength)) + Vector3.back;
    }
}
