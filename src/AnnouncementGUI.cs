/*
 * Shows a two-line text announcement by sliding a panel in, holding it for a set time, then
 * sliding it out, using a per-frame state machine driven from Update. SlideInNewAnnouncement sets
 * the text and timers and starts the cycle from wherever the panel currently is. In Hidden, Update
 * does nothing.
 */
using UnityEngine;

public class AnnouncementGUI : MonoBehaviour {
	public enum State {MovingToActive, Active, MovingToHidden, Hidden};
	public float transitionTime;
	
	private State state = State.Hidden;
	private float announcementTimeRemaining = 0;
	private float transitionRemaining = 0;
	public GameObject announcementObject;
	public TextMesh topText;
	public TextMesh bottomText;
	public Transform activePos;
	public Transform hiddenPos;
	
	private void Update () {
		switch(state){
			case State.MovingToActive:
				MovingToActive();
			break;
			case State.Active:
				Active();
			break;
			case State.MovingToHidden:
				MovingToHidden();
			break;
		}
	}
	
	private void MovingToActive(){
		// The speed is the anchor distance divided by transitionTime, so the move takes
		// transitionTime. For example, a distance of 10 and a transitionTime of 0.5 gives 20 units
		// per second.
		announcementObject.transform.localPosition = Vector3.MoveTowards(announcementObject.transform.localPosition, activePos.localPosition, (Vector3.Distance(activePos.position, hiddenPos.position) / transitionTime) * Time.deltaTime);
		transitionRemaining -= Time.deltaTime;
		if(transitionRemaining <= 0){
			state = State.Active;
		}
	}
	private void Active(){
		announcementTimeRemaining -= Time.deltaTime;
		if(announcementTimeRemaining <= 0){
			transitionRemaining = transitionTime;
			state = State.MovingToHidden;
		}
	}
	private void MovingToHidden(){
		// Slides right at the same speed. When the timer ends, the panel snaps to hiddenPos and
		// the text is cleared.
		announcementObject.transform.localPosition = Vector3.MoveTowards(announcementObject.transform.localPosition, announcementObject.transform.localPosition + (Vector3.right * 100), (Vector3.Distance(activePos.position, hiddenPos.position) / transitionTime) * Time.deltaTime);
		transitionRemaining -= Time.deltaTime;
		if(transitionRemaining <= 0){
			announcementObject.transform.position = hiddenPos.position;
			ClearText();
			state = State.Hidden;
		}
	}
	private void Hidden(){

	}
	
	private void ClearText(){
		topText.text = string.Empty;
		bottomText.text = string.Empty;
	}
	
	/// <summary>
	/// Callable in any state. It resets both timers, so calling it again mid-cycle restarts the
	/// slide-in.
	/// </summary>
	public void SlideInNewAnnouncement(float appearTime = 5, string newTopText = "", string newBottomText = ""){
		transitionRemaining = transitionTime;
		announcementTimeRemaining = appearTime;
		topText.text = newTopText;
		bottomText.text = newBottomText;
		state = State.MovingToActive;
	}
}
