/*
 * A Stats subclass with two states; Update and StartTurn are empty.
 */
using UnityEngine;

public class Neutral : Stats
{
	public enum State
	{
		Active,
		Waiting
	}
	
	GuiRingManager gui;
	
	int currentSelection;
	
	Vector2 playerCenterPoint;
	
	void Update()
	{

	}
	
	public void StartTurn()
	{
		

	}

}
