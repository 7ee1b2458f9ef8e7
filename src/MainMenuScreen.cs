/*
 * Runs a two-item menu. Vertical input moves a highlight effect between a start anchor and a quit
 * anchor, wrapping at both ends and repeating while the axis is held. The Select button locks out
 * further input, plays the confirm sound and spawns a fire effect. After 1.75 seconds it then
 * either starts a fade transition to the Controls level or quits the application.
 */
using UnityEngine;

public class MainMenuScreen : MonoBehaviour {
	
	int currentSelection;
	int numberOfSelections = 2;
	
	public AudioClip switchSFX;
	public AudioClip confirmSFX;
	public GameObject highlightPFX;
	public GameObject confirmPyrePFX;
	
	public Transform startGamePFXHere;
	public Transform quitGamePFXHere;
	public GameObject sceneTransitionObject;
	
	bool choiceMade;
	
	/// <summary>
	/// The first repeat waits three times this value (0.45 s). After that, each further step waits
	/// 0.15 s while the axis stays held.
	/// </summary>
	float timeBetweenMenuSelectionsWhileHoldingButton = 0.15f;
	float timeUntilNextMenuSelectionWhileHoldingButton;
	bool holdingButton;
		
	void Start () {
		SwitchOption(0,false);
	}
	
	void Update () {
		// Input is ignored for the first half second after the level loads. Once choiceMade is
		// set, it is ignored for good.
		if(Time.timeSinceLevelLoad > 0.5f && !choiceMade){
			// A raw axis value of -1 steps to the previous index, wrapping from 0 to the last
			// index (1).
			if(Input.GetAxisRaw("Vertical") == -1){
				if(!holdingButton){
					if (currentSelection == 0){
						SwitchOption(numberOfSelections-1);
					} else {
						SwitchOption(currentSelection - 1);
					}
					StartButtonHold();
				} else if(holdingButton && timeUntilNextMenuSelectionWhileHoldingButton <= 0){
					if (currentSelection == 0){
						SwitchOption(numberOfSelections-1);
					} else {
						SwitchOption(currentSelection - 1);
					}
					timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton;
				} else if(holdingButton){
					// The countdown only runs on frames that don't step, so a step fires on the
					// frame after the countdown reaches zero.
					timeUntilNextMenuSelectionWhileHoldingButton -= Time.deltaTime;
				}
				
			} else if(Input.GetAxisRaw("Vertical") == 1){
				if(!holdingButton){
					if (currentSelection == numberOfSelections-1){
						SwitchOption(0);
					} else {
						SwitchOption(currentSelection + 1);
					}
					StartButtonHold();
				} else if(holdingButton && timeUntilNextMenuSelectionWhileHoldingButton <= 0){
					if (currentSelection == numberOfSelections-1){
						SwitchOption(0);
					} else {
						SwitchOption(currentSelection + 1);
					}
					timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton;
				} else if(holdingButton){
					timeUntilNextMenuSelectionWhileHoldingButton -= Time.deltaTime;
				}
			
			} else if(Input.GetButtonDown("Select")){
				ResetButtonHold();
				ConfirmCurrentOption();
				
			} else {
				// Releasing the axis clears the hold, so the next press steps at once.
				ResetButtonHold();
			}
		}
	}
	
	public void SwitchOption (int optionNumber, bool playSFX = true) {
		currentSelection = optionNumber;
		if (playSFX){
			audio.PlayOneShot(switchSFX);
		}
		
		// Only indexes 0 and 1 have anchors; any other index leaves the highlight where it is.
		if(currentSelection == 0){
			highlightPFX.transform.position = startGamePFXHere.position;
		} else if (currentSelection == 1){
			highlightPFX.transform.position= quitGamePFXHere.position;
		}
	}
	
	public void ConfirmCurrentOption(){
		choiceMade = true;
		audio.PlayOneShot(confirmSFX);
		KickUpTheFire();
		switch(currentSelection){
		case 0:
			Invoke("StartGame",1.75f);
			break;
		case 1:
			// The quit option spawns the transition object at z -150 without activating it; its
			// fade only starts through ActivateTransition.
			Instantiate(sceneTransitionObject,Vector3.zero+Vector3.back*150,Quaternion.identity);
			Invoke("QuitGame",1.75f);
			break;
		}
	}
	
	public void KickUpTheFire(){
		switch(currentSelection){
			case 0:
				Instantiate(confirmPyrePFX,startGamePFXHere.position,Quaternion.identity);
				break;
			case 1:
				Instantiate(confirmPyrePFX,quitGamePFXHere.position,Quaternion.identity);
				break;
		}
	}
	
	public void QuitGame(){
		//to the OS
		Application.Quit();
	}
	
	public void StartGame(){		
		GameObject temp;
		temp = Instantiate(sceneTransitionObject, Vector3.zero+Vector3.back*150, Quaternion.identity) as GameObject;
		// SendMessage calls ActivateTransition on the new object, which fades out and then loads
		// the level named Controls.
		temp.SendMessage("ActivateTransition","Controls");
	}
	
	void ResetButtonHold(){
		holdingButton = false;
		timeUntilNextMenuSelectionWhileHoldingButton = 0;
	}
	void StartButtonHold(){
		holdingButton = true;
		timeUntilNextMenuSelectionWhileHoldingButton = timeBetweenMenuSelectionsWhileHoldingButton*3;
	}
}
