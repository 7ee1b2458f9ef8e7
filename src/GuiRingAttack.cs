/*
 * Attack ring whose Hide and Show match the base ring. Its SetAttackMaterials fills the slots the
 * way SetMaterials does, unlike the base version, which does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiRingAttack : GuiRing {

	/// <summary>
	/// gui ring class for attack actors
	/// </summary>
	public override void Hide() {
		foreach(Renderer rend in optionSprites) {
			rend.enabled = false;
		}
		foreach( Renderer rend in selectionHighlights) {
			rend.enabled = false;
		}
	}
	public override void Show() {
		foreach(Renderer rend in optionSprites) {
			rend.enabled = true;
		}
	}
	public override void SetAttackMaterials( int optionCount, List<Material> newMaterial) {
		for(int i=0;i<optionSprites.Length;i++) {
			if( i < optionCount ) {
				optionSprites[i].material = newMaterial[ i ];
			} else {
				optionSprites[ i ].material = emptyMaterial;
			}
		}
	}
}
