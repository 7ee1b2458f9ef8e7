using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Cond = BattleEnum.Condition;

/// <summary>The battles, through the host-built battle rig and typed commands.</summary>
public class BattleTests
{
	/// <summary>BattleTest mode up to the hero's first ring, carrying the named weapons (Sword and Sling by default).</summary>
	static Play Fight(params string[] weapons)
	{
		Play p = new Play(1, GauntletStarter.GameMode.BattleTest);
		p.Type("wait 0.5", "select", "wait 3");
		if (weapons.Length > 0) Play.Find<PlayerInstanceData>().weapons = weapons.Select(w => BattleContent.weapons.First(x => x.name == w)).ToList();
		p.Type("select");
		return Until(p, "ring: main");
	}

	/// <summary>Waits until the battle's status shows the text.</summary>
	static Play Until(Play p, string text, float seconds = 15)
	{
		for (float t = 0; t < seconds && !Battle().Contains(text); t += 0.1f) p.Type("wait 0.1");
		Assert.Contains(text, Battle());
		return p;
	}

	static string Battle()
	{
		StringBuilder s = new StringBuilder();
		BattleContent.Status(s);
		return s.ToString();
	}

	static string Status(Play p)
	{
		p.NoErrors();
		return p.host.Status();
	}

	static T Get<T>(string name) where T : Stats
	{
		return Engine.AllObjects().Select(go => go.GetComponent<T>()).First(s => s != null && s.name.StartsWith(name));
	}

	[Fact]
	public void TurnFlowPreemptiveThenRoundsWithTheRingMenu()
	{
		Play p = Fight("Sword", "Quake");
		Enemy slime = Get<Enemy>("Slime"), bat = Get<Enemy>("Bat");
		// The Slime's preemptive shield went up before the first round; no enemy has had a turn.
		Assert.Contains("battler: Slime HP 12/12 JP 0/0 SP 3", Status(p));
		Assert.Equal(0, slime.myTurnCount + bat.myTurnCount);
		p.Type("down");
		Assert.Contains("ring: main > Item", Status(p));
		p.Type("up", "select", "down");
		Assert.Contains("ring: attack > Quake (JP 4)", Status(p));
		Get<Ally>("Hero").jp = 3;
		p.Type("select");
		Assert.Contains("ring: attack > Quake (JP 4)", Status(p));
		Assert.Equal("buzzer", Play.Find<GuiRingManager>().audio.played.Last());
		p.Type("cancel");
		Assert.Contains("ring: main > Attack", Status(p));
		p.Type("select", "select", "down");
		Assert.Contains("ring: target enemy > Bat", Status(p));
		p.Type("cancel");
		Assert.Contains("ring: attack > Sword", Status(p));
		p.Type("select", "down", "select");
		Assert.DoesNotContain("ring:", Status(p));
		Until(p, "ring: main");
		Assert.Contains("battler: Bat HP 4/8", Status(p));
		Assert.Equal(new[] { 2, 1, 1 }, new[] { Get<Ally>("Hero").myTurnCount, slime.myTurnCount, bat.myTurnCount });
	}

	[Theory]
	[InlineData("Sword Sling", "select,select,select,wait 1", "Slime HP 10/12 JP 0/0 SP 0\n")]
	[InlineData("Sling Sword", "select,select,select,wait 0.5", "Slime HP 12/12 JP 0/0 SP 0 [Poison 3]")]
	[InlineData("Quake Sword", "select,select,select,wait 1", "Slime HP 11/12 JP 0/0 SP 0\n", "Bat HP 5/8", "Hero HP 27/30 JP 6/10")]
	[InlineData("Ward Sword", "select,select,wait 1", "Hero HP 30/30 JP 8/10 SP 4 impulse 10 coins 0 [Shielding 3]")]
	[InlineData("Moon Blade|Sword", "select,select,select,wait 1", "Slime HP 12/12 JP 0/0 SP 0 [Sleep 3]", "Hero attack0 Sun Blade")]
	public void EachWeaponKindLandsItsHit(string weapons, string commands, params string[] expected)
	{
		Play p = Fight(weapons.Split(weapons.Contains('|') ? '|' : ' '));
		p.Type(commands.Split(','));
		string s = Status(p) + "Hero attack0 " + Get<Ally>("Hero").attack0.GetTitle();
		foreach (string e in expected) Assert.Contains(e, s);
	}
}
