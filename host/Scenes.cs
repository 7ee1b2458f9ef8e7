/*
 * Builds the title, Controls and ending scenes in code. Each one starts with a camera at the
 * origin, then adds its texts and the one behaviour that drives the scene. Controls also makes the
 * GauntletStarter with the chosen mode, player prefab and start point, then calls
 * Content.Persistent.
 */
using UnityEngine;

/// <summary>
/// The title, Controls and ending scenes, as their scene files would hold them.
/// </summary>
public static class Scenes
{
	public static void Title()
	{
		Camera(0, 0);
		Build.Text("Title", null, 0, 30, "THE GAUNTLET");
		Transform start = Build.Text("Start", null, 0, 0, "Start").transform;
		Transform quit = Build.Text("Quit", null, 0, -15, "Quit").transform;
		GameObject menu = Build.Obj("MainMenuScreen");
		Build.Audio(menu);
		MainMenuScreen screen = Build.Add<MainMenuScreen>(menu);
		screen.switchSFX = Build.Clip("switch");
		screen.confirmSFX = Build.Clip("confirm");
		screen.highlightPFX = Build.Obj("HighlightFlame");
		Build.Render(screen.highlightPFX);
		// Both flame markers sit 20 units left of their menu texts, at the same heights of 0 and
		// -15.
		screen.startGamePFXHere = Build.Obj("StartFlameHere", null, -20, 0).transform;
		screen.quitGamePFXHere = Build.Obj("QuitFlameHere", null, -20, -15).transform;
		screen.confirmPyrePFX = Content.confirmPyre;
		screen.sceneTransitionObject = Content.sceneTransition;
	}

	public static void Controls(GauntletStarter.GameMode mode)
	{
		Camera(0, 0);
		Build.Text("ControlsText", null, 0, 20, "Arrows: move   Select: confirm   Cancel: back / map menu   Shift: stats");
		Build.Text("PressSelect", null, 0, -20, "Press Select to begin");

		GameObject starter = Build.Obj("GauntletStarter");
		Build.Add<DontDestroyOnLoad>(starter);
		GauntletStarter gauntlet = Build.Add<GauntletStarter>(starter);
		gauntlet.mode = mode;
		gauntlet.mapPlayerObject = MapContent.playerPrefab;
		// This equals two room widths right and two room heights down, since rooms are 160 by 120.
		gauntlet.startingPosition = new Vector3(320, -240, 0);
		gauntlet.sceneTransitionObject = Content.sceneTransition;

		Content.Persistent();
	}

	public static void Ending(string line)
	{
		Camera(0, 0);
		Build.Add<ResetAllObjects>(Build.Obj("ResetAllObjects"));
		Build.Text("EndingText", null, 0, 0, line);
	}

	public static GameObject Camera(float x, float y, string tag = "MainCamera")
	{
		// At z -300 the camera stands in front of everything built at z 0 or -1, and the caller
		// can give it a different tag.
		GameObject go = Build.Obj("Camera", null, x, y, -300, tag);
		go.AddComponent<Camera>();
		return go;
	}
}
