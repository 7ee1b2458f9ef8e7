/*
 * Starts a run once the Select press handled in Update comes in. It spawns a scene transition and,
 * by mode, goes either to the battle test scene or to the overworld map. The real-game path also
 * takes every tagged region battle data out of test mode. One second later it places the map
 * player and camera and starts every tagged layout generator.
 */
using UnityEngine;

public class GauntletStarter : MonoBehaviour
{
	public enum GameMode {BattleTest, RealGame};
	public GameMode mode;
	
	public GameObject mapPlayerObject;
	
	public Vector3 startingPosition;
	
	public GameObject sceneTransitionObject;
	/// <summary>
	/// Set by StartTheGauntlet and later parented to the map camera by
	/// MoveCameraToStartingPositionAndCreatePlayer, so it must exist before that delayed call runs.
	/// </summary>
	private GameObject sceneTransitGO;
	
	bool started;
	
	// Like the other screens: input is ignored for the first 0.5 s of the level, and Select starts
	// the gauntlet only once, so later scenes (this object is kept through loads) never restart it.
	void Update () {
		if (Time.timeSinceLevelLoad > 0.5f && !started && Input.GetButtonDown("Select")) {
			started = true;
			StartTheGauntlet();
		}
	}
	
	public void StartTheGauntlet () 
	{
		switch (mode) {
		case GameMode.BattleTest:
			sceneTransitGO = Instantiate(sceneTransitionObject, transform.position + Vector3.forward, Quaternion.identity) as GameObject;
			sceneTransitGO.SendMessage("ActivateTransition", "TheGauntlet");
			break;
		case GameMode.RealGame:
			sceneTransitGO = Instantiate(sceneTransitionObject, transform.position + Vector3.forward, Quaternion.identity) as GameObject;
			sceneTransitGO.SendMessage("ActivateTransition", "Test Overworld Map");
			SetEverythingToRealGameMode();
			// Both delayed calls wait the same one second after the transition starts. They look
			// up tagged objects only then, so those objects must exist by that time.
			Invoke("MoveCameraToStartingPositionAndCreatePlayer",1.0f);
			Invoke("KickstartGeneration",1.0f);
			break;		
		}
	}
	public void SetEverythingToRealGameMode ()
	{
		// Only objects carrying the tag at the moment of the call are switched, and each must have
		// a RegionBattleData component.
		GameObject[] targetObjects = GameObject.FindGameObjectsWithTag("Region_Battle_Data");
		foreach (GameObject regionbattleData in targetObjects)
		{
			regionbattleData.GetComponent<RegionBattleData>().testMode = false;
		}
	}
	public void KickstartGeneration ()
	{
		GameObject[] targetObjects = GameObject.FindGameObjectsWithTag("Region_Layout_Generator");
		foreach (GameObject regionLayout in targetObjects)
		{
			regionLayout.GetComponent<RegionLayoutGenerator>().StartGeneration();
		}
	}
	public void MoveCameraToStartingPositionAndCreatePlayer ()
	{
		// The player appears 5 units right and 5 units up from startingPosition, while the camera
		// is centred on startingPosition itself at z -300.
		Instantiate(mapPlayerObject, startingPosition + new Vector3(5.0f, 5.0f, 0.0f), Quaternion.identity);
		GameObject.FindGameObjectWithTag("Jukebox_Manager").SendMessage("PlaySong", "Forest");
		GameObject mapCamera = GameObject.FindGameObjectWithTag("MapCamera");
		mapCamera.transform.position = new Vector3(startingPosition.x, startingPosition.y, -300);
		// Parenting the transition to the camera one unit in front keeps it on screen as the
		// camera moves.
		sceneTransitGO.transform.parent = mapCamera.transform;
		sceneTransitGO.transform.localPosition = Vector3.forward;
	}
}
