/*
 * Each frame, draws a red debug ray from this object's position: 60 units for North or South, 80
 * for East or West.
 */
using UnityEngine;

public class DebugPathRay : MonoBehaviour {

	public RayDirection rayDirection;
	
	public enum RayDirection {
		North,
		East,
		South,
		West,
	}
	
	Vector3 ray;
	
	/// <summary>
	/// The ray is fixed once at Start, so changing rayDirection later has no effect.
	/// </summary>
	void Start () {
		switch(rayDirection){
		case RayDirection.North:
			ray = Vector3.up*60;
			break;
		case RayDirection.East:
			ray = Vector3.right*80;
			break;
		case RayDirection.South:
			ray = Vector3.down*60;
			break;
		case RayDirection.West:
			ray = Vector3.left*80;
			break;
		}
	}
	
	void Update () {
		Debug.DrawRay(transform.position, ray, Color.red);
	}
}
