// Stand-in for Unity's engine: Time, Random, Input, Application and Debug, set and read by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		internal static void Advance(float dt) { deltaTime = dt; time += dt; timeSinceLevelLoad += dt; }
		internal static void Reset() { deltaTime = 0f; time = 0f; timeSinceLevelLoad = 0f; }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		/// <summary>Setting the seed makes a run repeat.</summary>
		public static int seed { set { generator = new System.Random(value); } }
		/// <summary>Leaves out max; returns min when the range is empty.</summary>
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		/// <summary>Includes both ends.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static float value { get { return (float)(generator.Next(0, 1 << 24) / (double)((1 << 24) - 1)); } }
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly HashSet<string> down = new HashSet<string>();

		public static float GetAxisRaw(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

		/// <summary>The host holds an axis at -1, 0 or 1 until it changes it.</summary>
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		/// <summary>The host holds a button; the first frame it is held it is also down.</summary>
		public static void HoldButton(string buttonName)
		{
			if (held.Add(buttonName)) down.Add(buttonName);
		}
		public static void ReleaseAll() { axes.Clear(); held.Clear(); down.Clear(); }
		internal static void EndFrame() { down.Clear(); }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		/// <summary>The scenes of the build, in build order; the host fills it.</summary>
		public static string[] levelNames = new string[0];
		/// <summary>Builds the scene of that index; the host sets it.</summary>
		public static Action<int> levelBuilder;
		public static bool quitRequested { get; private set; }
		internal static int pendingLevel = -1;

		public static void LoadLevel(int index) { pendingLevel = index; }
		public static void LoadLevel(string name)
		{
			int index = Array.IndexOf(levelNames, name);
			if (index < 0) Debug.Log("Level '" + name + "' couldn't be loaded because it is not in the build");
			else pendingLevel = index;
		}
		public static void Quit() { quitRequested = true; }
		internal static void Reset() { pendingLevel = -1; quitRequested = false; loadedLevel = 0; }
	}

	public static class Debug
	{
		/// <summary>Where a logged line goes; standard output unless the host collects it.</summary>
		public static Action<string> output = Console.WriteLine;
		public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
