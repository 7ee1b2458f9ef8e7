using UnityEngine;

public class PlaySpriteAnimationOnStart : MonoBehaviour 
{
	public string animToPlay;
	private SpriteAnimationManager sprite;
	
	void Awake()
	{
		sprite = GetComponent<SpriteAnimationManager>();
	}
	
	void Start()
	{
		//wait a moment before starting the animation, necessary because the manager still needs to initiate after the 
		//Awake function is called.
		Invoke("StartAnim", .1f);
	}
	
	private void StartAnim()
	{
		// An empty or unknown name makes the manager play animation number 0.
		sprite.Play( animToPlay );
	}
}
