/*
 * Fades a persistent overlay's material alpha up to 1 over transitionTime seconds and loads the
 * target level. It then waits 0.3 seconds, fades back to 0 over the same time, and destroys
 * itself. Nothing happens until ActivateTransition sets the target and makes the state Active. The
 * object survives the level load because of DontDestroyOnLoad.
 */
using UnityEngine;

public class SceneTransitionAnimation : MonoBehaviour 
{						
	public AnimationType animationType = AnimationType.FadeOutFadeIn;
	public float transitionTime;
	bool reverse;
	
	public enum AnimationType {
		FadeOutFadeIn,
	}
	
	float currentTransitionTime;
	
	public enum State {
		Waiting,
		Active
	};
	
	State state;
	
	string targetLevel;
	
	float currentAlpha = 1f;
		
	void Start () {
		currentAlpha = 0;
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
		currentTransitionTime += Time.deltaTime;
		
		if(state == State.Active){
			switch(animationType){
			case AnimationType.FadeOutFadeIn:
				Fade();
				break;
			}
		}
	}
	
	public void ActivateTransition(string newLevel = ""){
		targetLevel = newLevel;
		state = State.Active;
		currentTransitionTime = 0;
	}

	void LoadTheLevel(){
		// Setting Waiting stops Fade, so LoadTheLevel isn't called again during the 0.3 s pause.
		// An empty level name skips loading but still reverses the fade.
		state = State.Waiting;
		Invoke("StartReverse",0.3f);
		if(targetLevel != string.Empty){
			Application.LoadLevel(targetLevel);
		}
	}
	
	void StartReverse(){
		currentTransitionTime = 0;
		reverse = true;
		state = State.Active;
	}
	
	void AnimationFinished(){
		Destroy(gameObject);
	}
	
	void Fade () {
		if(!reverse){
			// Stepping by deltaTime/transitionTime each frame reaches 1 in transitionTime seconds;
			// for example, a transitionTime of 2 adds 0.5 per second.
			currentAlpha = Mathf.MoveTowards(currentAlpha,1f,Time.deltaTime/transitionTime);
			renderer.material.color = new Vector4(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,currentAlpha);
			if(currentTransitionTime >= transitionTime){
				LoadTheLevel();
			}
		} else if (reverse){
			currentAlpha = Mathf.MoveTowards(currentAlpha,0f,Time.deltaTime/transitionTime);
			renderer.material.color = new Vector4(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,currentAlpha);
			if(currentTransitionTime >= transitionTime){
				AnimationFinished();
			}
		}
	}
}
