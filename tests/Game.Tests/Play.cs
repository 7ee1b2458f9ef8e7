using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A run of the game through the host, as a player would type it.</summary>
public class Play
{
	public readonly GameHost host;

	public Play(int seed = 1, GauntletStarter.GameMode mode = GauntletStarter.GameMode.RealGame)
	{
		host = new GameHost(seed, mode);
	}

	public Play Type(params string[] commands)
	{
		foreach (string c in commands) Assert.True(host.Command(c), "unknown command " + c);
		return this;
	}

	/// <summary>From the title to the chosen mode's first scene.</summary>
	public Play ToGauntlet()
	{
		Type("wait 0.5", "select", "wait 3", "select", "wait 2");
		return this;
	}

	public static T Find<T>() where T : Component
	{
		return Engine.AllObjects().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	public void NoErrors() { Assert.Empty(Engine.errors); }
}
