/*
 * Base ring of icon slots. Hide turns off the icons and highlights, Show turns the icons back on,
 * SetMaterials fills the slots, and SetCurrentSelection lights one highlight.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiRing : MonoBehaviour {
	/// <summary>
	/// base gui ring class.
	/// only displays icons, no choices in slots
	/// changing between icons as necessary
	/// </summary>
	public Renderer[] optionSprites; 
	public Renderer[] selectionHighlights;
	
	public Material emptyMaterial;

    /// <summary>
    /// Snaps the ring onto its parent's origin.
    /// </summary>
    void Awake() {
        transform.localPosition = Vector3.zero;
    }

	void Start () {

	
	}
	
	public virtual void Hide() {
		foreach(Renderer rend in optionSprites) {
			rend.enabled = false;
		}
		foreach( Renderer rend in selectionHighlights) {
			rend.enabled = false;
		}
	}
	public virtual void Show() {
		foreach(Renderer rend in optionSprites) {
			rend.enabled = true;
		}
	}

	/// <summary>
	/// The first optionCount slots take materials from newMaterial in order and the rest get
	/// emptyMaterial, so newMaterial needs an entry for each filled slot.
	/// </summary>
	public void SetMaterials( int optionCount, List<Material> newMaterial) {

		for(int i=0;i<optionSprites.Length;i++) {
			if( i < optionCount ) {
				optionSprites[i].material = newMaterial[ i ];
			} else {
				optionSprites[ i ].material = emptyMaterial;
			}
		}
	}
	public virtual void SetAttackMaterials( int optionCount, List<Material> newMaterial) {
		
	}
	/// <summary>
	/// Only the matching highlight is lit; an index outside the array turns them all off.
	/// </summary>
	public void SetCurrentSelection( int index) {
		for( int i=0;i<selectionHighlights.Length; i++) {
			if( index == i) {
				selectionHighlights[i].enabled = true;
			} else {
				selectionHighlights[i].enabled = false;
			}
		}
	}


    
}
