/*
 * Shows a shop price as plain digits on its text mesh.
 */
using UnityEngine;

public class ShopSign : MonoBehaviour {
	public TextMesh costText;

	public void SetCostText(int newCost) {
		costText.text = newCost.ToString();
	}
}
