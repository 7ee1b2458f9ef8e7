/*
 * Flashes the object's material to a chosen colour and back. Awake turns the object -90 degrees
 * about x, picks the colour and starts it fully transparent. Each frame the alpha moves toward the
 * colour during the first half of lifetime and back to clear during the second, and the object
 * destroys itself when lifetime runs out.
 */
using UnityEngine;

public class AttackAnimationScreenFX : MonoBehaviour 
{
	//For Editor use only
    public enum ColorEnum
    {
        Red, Green, Blue, White, Black, Yellow, Cyan, Magenta, Gray
    }

    public float lifetime;

    public AttackAnimationScreenFX.ColorEnum flashColor;

    private float timer;

    private Color targetColor;
    private Color clearColor;

    private float distance; //Distance from clearColor to targetColor.

	private void Awake()
	{
		transform.rotation = Quaternion.Euler(-90,0,0);
		
		timer = lifetime;

		switch(flashColor)
		{
			case AttackAnimationScreenFX.ColorEnum.Red:
				targetColor = Color.red;
				break;
			case AttackAnimationScreenFX.ColorEnum.Green:
				targetColor = Color.green;
				break;
			case AttackAnimationScreenFX.ColorEnum.Blue:
				targetColor = Color.blue;
				break;
			case AttackAnimationScreenFX.ColorEnum.White:
				targetColor = Color.white;
				break;
			case AttackAnimationScreenFX.ColorEnum.Black:
				targetColor = Color.black;
				break;
			case AttackAnimationScreenFX.ColorEnum.Yellow:
				targetColor = Color.yellow;
				break;
			case AttackAnimationScreenFX.ColorEnum.Cyan:
				targetColor = Color.cyan;
				break;
			case AttackAnimationScreenFX.ColorEnum.Magenta:
				targetColor = Color.magenta;
				break;
			case AttackAnimationScreenFX.ColorEnum.Gray:
				targetColor = Color.gray;
				break;
		}

		clearColor = new Color(targetColor.r, targetColor.g, targetColor.b, 0);
		renderer.material.color = clearColor;

		// Every preset colour is opaque, so this is the alpha gap, 1.
		distance = Vector4.Distance(targetColor, clearColor);

	}
	private void Update()
	{
		TickTimer();
		FlashColor();
	}

	private void TickTimer()
	{
		timer -= Time.deltaTime;

		if(timer <= 0)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// The rate lets each half cover the whole distance: a lifetime of 0.4 changes alpha by 5 per
	/// second, reaching full colour at 0.2 seconds.
	/// </summary>
	private void FlashColor()
	{
		if(timer > (lifetime / 2))
		{
			renderer.material.color = Vector4.MoveTowards(renderer.material.color, targetColor,(distance / (lifetime / 2)) * Time.deltaTime);
		}
		else
		{
			renderer.material.color = Vector4.MoveTowards(renderer.material.color, clearColor,(distance / (lifetime / 2)) * Time.deltaTime);
		}
	}
}
