/*
 * Base for interactable objects; interaction does nothing unless a subclass overrides OnInteract.
 */
using UnityEngine;

public class NPC : MonoBehaviour {

	public virtual void OnInteract(DumbWalkingCode thePlayer) {

	}
}
