/*
 * Reads an optional seed and mode from the arguments, prints them and runs a GameHost on console
 * input and output; the seed otherwise comes from the tick count.
 */
using System;

/// <summary>
/// The game's start: dotnet run --project host -- [--seed N] [--mode RealGame|BattleTest]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int seed = Environment.TickCount;
		GauntletStarter.GameMode mode = GauntletStarter.GameMode.RealGame;
		for (int i = 0; i < args.Length; i++)
		{
			// A flag without a parsable value falls through to the usage error and exit code 2.
			if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out seed)) i++;
			else if (args[i] == "--mode" && i + 1 < args.Length && Enum.TryParse(args[i + 1], true, out mode)) i++;
			else
			{
				Console.Error.WriteLine("usage: Host [--seed N] [--mode RealGame|BattleTest]");
				return 2;
			}
		}
		Console.WriteLine("seed " + seed + ", mode " + mode);
		new GameHost(seed, mode).Run(Console.In, Console.Out);
		return 0;
	}
}
