/*
 * Tile that can be pushed once: Push casts a ray 10 units along the chosen direction and, if
 * nothing is hit, targets a spot 10 units away; Update then slides the tile there. A blocked push
 * leaves it pushable.
 */
using UnityEngine;

public class PushableTile : MapEnum {
	
	private bool pushed;

	//finalRest is the resting place we are being pushed to.
	private bool pushing;
	private Vector3 finalRest;

	public void Push(CardinalDirection newDir) {
		if (pushed == false) {
			//Make sure the travel path is clear first
			Ray testRay = new Ray(transform.position, Vector3.up);
			switch (newDir) {
			    case CardinalDirection.Up:
				    testRay = new Ray(transform.position, Vector3.up);
				    break;
			    case CardinalDirection.Right:
				    testRay = new Ray(transform.position, Vector3.right);
				    break;
			    case CardinalDirection.Down:
				    testRay = new Ray(transform.position, Vector3.down);
				    break;
			    case CardinalDirection.Left:
				    testRay = new Ray(transform.position, Vector3.left);
				    break;
			}
			
			if (Physics.Raycast(testRay, 10.0f) == false) {
				switch (newDir) {
				    case CardinalDirection.Up:
					    finalRest = transform.position + (Vector3.up * 10.0f);
					    break;
				    case CardinalDirection.Right:
					    finalRest = transform.position + (Vector3.right * 10.0f);
					    break;
				    case CardinalDirection.Down:
					    finalRest = transform.position + (Vector3.down * 10.0f);
					    break;
				    case CardinalDirection.Left:
					    finalRest = transform.position + (Vector3.left * 10.0f);
					    break;
				}
				pushing = true;
				pushed = true;
			}
		}
	}

	public void Update() {
		if (pushing == true) {
			Pushing();
		}
	}

	public void Pushing() {
		//Moves 1 tile in 1.0f seconds
		transform.position = Vector3.MoveTowards(transform.position, finalRest, Time.deltaTime * 10.0f / 1.0f);
		// MoveTowards never overshoots, so the tile lands on finalRest and the slide stops.
		if (Vector3.Distance(transform.position, finalRest) < 0.001f) {
			pushing = false;
		}
	}
}
