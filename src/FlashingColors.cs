using UnityEngine;

public class FlashingColors : MonoBehaviour 
{
	public enum ColorMovementType  //3 ways to have the color move - linearly, back and forth, or like a sine wave
	{
		Linear, LinearLoop, Sine
	}
	public ColorMovementType moveType;
	
	public Color startColor = Color.white;  //as a result of color mixing/multiplying, ONLY WHITE LIGHTS WILL WORK HERE
	public Color endColor = Color.white;	//as a result of color mixing/multiplying, ONLY WHITE LIGHTS WILL WORK HERE
	
	public float changeSpeed = 1.0f;  //the speed at which the light changes color
	public float delay;			//the time to wait until the animation starts playing
	
	private Material thisMaterial;	//the material that is going to change color (not the one that it's using)
	private bool returning;			//used for the linear loop
	private float currentDelay;		//used for the delay

	void Start () 
	{
		thisMaterial = renderer.material;		//we want the instance of the material, not the material itself (objects using that
												// material will get their materials changed otherwise).
		thisMaterial.color = startColor;		//set the current color to the starting color so it's ready to go
		// A delay of zero or less starts the colour change on the very first Update.
		currentDelay = delay;					//setting the current delay timer, just in case...
	}
	
	void Update () 
	{
		if( currentDelay <= 0 )					//if we've reached the bottom of the delay counter...
		{
			switch(moveType)					//activate which animation type player has chosen
			{
			case ColorMovementType.Linear:
				Linear();
				break;
			case ColorMovementType.LinearLoop:
				LinearLoop();
				break;
			case ColorMovementType.Sine:
				Sine();
				break;
			}
		}
		else
			currentDelay -= Time.deltaTime;		//still waiting, so decrement the delay timer
	}
	
	private void Linear()
	{
		// All four MoveTowards calls get the same arguments, so this is one step of at most
		// changeSpeed * deltaTime in RGBA space. Once the colour equals endColor it stays there.
		// E.g. white to black at speed 1 covers a distance of about 1.73 in about 1.73 seconds.
		thisMaterial.color = new Vector4(Vector4.MoveTowards(thisMaterial.color, endColor, changeSpeed * Time.deltaTime).x, 
										Vector4.MoveTowards(thisMaterial.color, endColor, changeSpeed * Time.deltaTime).y, 
										Vector4.MoveTowards(thisMaterial.color, endColor, changeSpeed * Time.deltaTime).z, 
										Vector4.MoveTowards(thisMaterial.color, endColor, changeSpeed * Time.deltaTime).w);
	}
	
	private void LinearLoop()					//simply goes between start and end positions endlessly - there is no "stopping point"
	{
		if(!returning)							//if not returning...
		{
			thisMaterial.color = new Vector4(Vector4.MoveTowards(thisMaterial.color, endColor, changeSpeed * Time.deltaTime).x, 
											Vector4.MoveTowards(thisMaterial.color, endColor, changeSpeed * Time.deltaTime).y, 
											Vector4.MoveTowards(thisMaterial.color, endColor, changeSpeed * Time.deltaTime).z, 
											Vector4.MoveTowards(thisMaterial.color, endColor, changeSpeed * Time.deltaTime).w);
			
			// MoveTowards lands exactly on the target when it is within one step, so this check is
			// always reached.
			if(Mathf.Abs(Vector4.Distance(thisMaterial.color, endColor)) < 0.01f)			//if we're close to reaching the end position
				returning = true;															 //flip and start returning to start position
		}
		else									//if returning...
		{
			thisMaterial.color = new Vector4(Vector4.MoveTowards(thisMaterial.color, startColor, changeSpeed * Time.deltaTime).x, 
											Vector4.MoveTowards(thisMaterial.color, startColor, changeSpeed * Time.deltaTime).y, 
											Vector4.MoveTowards(thisMaterial.color, startColor, changeSpeed * Time.deltaTime).z, 
											Vector4.MoveTowards(thisMaterial.color, startColor, changeSpeed * Time.deltaTime).w);
			
			if(Mathf.Abs(Vector4.Distance(thisMaterial.color, startColor)) < 0.01f)	//if we're close to reaching the start position
				returning = false;													//flip and restart the loop
		}
	}
	
	private void Sine()
	{
		// Lerp clamps the negative half of the sine to 0, so the colour holds at startColor for
		// half of each 2π / changeSpeed cycle. At speed 1 that is about 3.14 of every 6.28
		// seconds. Time.time also means the delay does not reset the phase.
		thisMaterial.color = Color.Lerp(startColor, endColor, Mathf.Sin(Time.time * changeSpeed));	//lerp is awesome for this stuff
	}																				
}
