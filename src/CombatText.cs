using UnityEngine;

public class CombatText : MonoBehaviour {

	//this script behaves the same for damage/healing
	//the parent has to set the color and position
	
	public float lifetime;
	public float distance;
	public TextMesh textMesh; //cast it as TextMesh
	
	private float timer;
	private Vector3 origin;
	private Vector3 target;
	
	Renderer thisRenderer;
	
	void Start () {
		timer = lifetime;
		origin = transform.position;
		// The text rises by distance over the first half of its lifetime, so the speed is
		// distance/(lifetime/2): distance 1 and lifetime 2 give 1 unit per second.
		target = origin + distance*Vector3.up;
	}
	
	void Update () {
		TickTimer();
		BounceAnimation();
	}
	
	//if the display animation is over, destroy this object
	void TickTimer(){
		timer -= Time.deltaTime;
		if(timer <= 0){
			Destroy (gameObject);
		}
	}
	
	//first half moves up, second half fades out
	void BounceAnimation(){
		if(timer > lifetime/2){
			transform.position = Vector3.MoveTowards(transform.position, target, (distance/(lifetime/2)*Time.deltaTime));
		}
		else{
			// thisRenderer is set only in SetNumber, so SetNumber must be called before the second
			// half of the lifetime.
			thisRenderer.material.color = 
				Vector4.MoveTowards(thisRenderer.material.color, new Vector4(thisRenderer.material.color.r, thisRenderer.material.color.g, thisRenderer.material.color.b, 0), (Time.deltaTime/(lifetime/2)));
		}
	}
	
	public void SetNumber(int newNumber, Color newColor){
		textMesh.text = newNumber.ToString ();
		thisRenderer = textMesh.GetComponent<MeshRenderer>();
		
		
		thisRenderer.material.SetColor("_Color", newColor);
	}
}
