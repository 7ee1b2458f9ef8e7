/*
 * Drives the game's battles by typing menu commands into a Play session and checks the text that
 * BattleContent.Status and the host report back. Fight, Until, Shows and SwordOnTheBat bring a
 * battle to a known point, usually the hero's main ring, before a test reads or tweaks the
 * battlers found by Get. The later tests, after the marked divider, build a bare GameHost and call
 * TakeHit, ApplyCondition, CheckForInterrupt, a projectile and a sprite sheet directly, without
 * menus. Expected numbers are traced from the plain stats Fight sets: attack 1, defence 0 and no
 * starting shield.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Cond = BattleEnum.Condition;
using Kind = BattleEnum.AttackType;
using Param = Enemy.ActionParameters;

/// <summary>The battles, through the host-built battle rig and typed commands.</summary>
public class BattleTests
{
	/// <summary>BattleTest mode up to the hero's first ring, carrying the weapons named ("Sword|Sling" by default).</summary>
	static Play Fight(string weapons = null, System.Action<PlayerInstanceData> kit = null)
	{
		Play p = new Play(1, GauntletStarter.GameMode.BattleTest);
		// The player data is edited after these steps and before the final select, so the battle
		// that select leads into starts from the edited values.
		p.Type("wait 0.5", "select", "wait 3");
		PlayerInstanceData d = Play.Find<PlayerInstanceData>();
		// Plain numbers for the sums below: attack 1, no defence, no starting shield.
		d.atk = 1;
		d.def = d.prep = 0;
		// Each name is looked up exactly, and First throws for a name not in
		// BattleContent.weapons; the list is replaced in the given order, so "Quake|Sword" puts
		// Quake first, as attack0.
		if (weapons != null) d.weapons = weapons.Split('|').Select(w => BattleContent.weapons.First(x => x.name == w)).ToList();
		if (kit != null) kit(d);
		p.Type("select");
		return Until(p, "ring: main");
	}

	/// <summary>Waits until the battle's status shows the text.</summary>
	static Play Until(Play p, string text, float seconds = 15)
	{
		// The failure message carries the whole battle status, so a timeout shows what the battle
		// did read.
		Assert.True(Shows(p, text, seconds), text + " not in " + Battle());
		return p;
	}

	/// <summary>One round: the Sword on the Bat, then the enemies' turns, up to the hero's next ring.</summary>
	static Play SwordOnTheBat(Play p)
	{
		p.Type("select", "select", "down", "select");
		return Until(p, "ring: main");
	}

	static bool Shows(Play p, string text, float seconds = 15)
	{
		// Polls in 0.1 s game-time steps and stops as soon as the text appears, so the default 15
		// s allows about 150 waits; the check after the loop still counts text that appeared on
		// the last wait.
		for (float t = 0; t < seconds && !Battle().Contains(text); t += 0.1f) p.Type("wait 0.1");
		return Battle().Contains(text);
	}

	static string Battle()
	{
		// Reads BattleContent.Status directly; unlike Status(p), it runs no NoErrors call, so
		// polling through Shows and Until does not run that check.
		StringBuilder s = new StringBuilder();
		BattleContent.Status(s);
		return s.ToString();
	}

	static string Status(Play p)
	{
		// Every read through this helper first calls p.NoErrors.
		p.NoErrors();
		return p.host.Status();
	}

	static T Get<T>(string name) where T : Stats
	{
		// Matches by name prefix and takes the first match in AllObjects order; First throws when
		// no battler matches.
		return Engine.AllObjects().Select(go => go.GetComponent<T>()).First(s => s != null && s.name.StartsWith(name));
	}

	/// <summary>RealGame: the first floor whose room 7, north of the start, holds a monster, walked up to face it.</summary>
	static Play FacingTheMonster()
	{
		// Seeds are tried from 1 upward with no limit; the loop only ends by returning a
		// qualifying floor.
		for (int seed = 1; ; seed++)
		{
			Play p = new Play(seed).ToGauntlet();
			RoomDataStorage storage = Play.Find<RoomDataStorage>();
			// A seed is kept only when character 12 of shapesCode is one of the listed letters and
			// character 7 of typesCode is 'f'; otherwise a fresh Play is built from the next seed.
			if ("abcdfghl".IndexOf(((string)Build.Get(storage, "shapesCode"))[12]) < 0 || ((string)Build.Get(storage, "typesCode"))[7] != 'f') continue;
			// Up through the door into room 7, then to the tile below the monster at (25, 25).
			return p.Type("up", "up", "up", "up", "up", "up", "wait 0.5", "up", "up", "up", "up", "up", "up", "right", "right", "up");
		}
	}

	static void Win(Play p)
	{
		// Every enemy is set to 1 HP and no shield, so any landed hit kills it.
		foreach (Enemy e in Engine.AllObjects().Select(go => go.GetComponent<Enemy>()).Where(e => e != null))
		{
			e.hp = 1;
			e.sp = 0;
		}
		// At most three rounds of three selects, each only while the main ring shows within Shows'
		// default 15 s; the 8 s wait lets the end of the battle play out.
		for (int turn = 0; turn < 3 && Shows(p, "ring: main"); turn++) p.Type("select", "select", "select");
		p.Type("wait 8");
	}

	[Fact]
	public void AMonsterOnTheMapFightsItsEncounterAndTheWinReturnsToTheMap()
	{
		Play p = FacingTheMonster();
		PlayerInstanceData d = Play.Find<PlayerInstanceData>();
		// The potion and relic go into the player data before the fight, which is why the Hero
		// shows one consumable and one interrupt listener below.
		d.consumables.Add(BattleContent.consumables[0]);
		d.relics.Add(BattleContent.relics[0]);
		RoomManager room = Engine.AllObjects().Select(go => go.GetComponent<MonsterRoom>()).First(r => r != null && r.ReturnRoomNumber() == 7);
		MonsterNPC npc = room.GetComponent<MonsterRoom>().monsterNPC;
		p.Type("select");
		string s = Status(p);
		Assert.Contains("room 7, Locked", s);
		Assert.Contains("battler: Hero HP 30/30 JP 10/10 SP 1 impulse 0 coins 5", s);
		Assert.Contains("battler: Slime", s);
		Assert.Contains("battler: Bat", s);
		Ally hero = Get<Ally>("Hero");
		Assert.Equal(new[] { "Sword", "Sling" }, new[] { hero.attack0.GetTitle(), hero.attack1.GetTitle() });
		// The attack of 2 here is the RealGame Hero's own, since Fight, which sets attack 1, is
		// not used.
		Assert.Equal((1, 1, 2), (hero.consumables.Count, hero.interruptListeners.Count, hero.atk));
		Win(p);
		// The Bat's Last Gasp cost 1 HP and dropped 5 coins; the potion was not used.
		Assert.True(npc == null, "npc");
		Assert.True(Play.Find<BattleManager>() == null, "bm");
		Assert.True(room.doorsOpen, "doors");
		// A chest or pickup must sit at (345, -95, 0) after the win.
		Assert.Contains(Engine.AllObjects(), go => (go.GetComponent<SmallChest>() != null || go.GetComponent<Pickup>() != null) && go.transform.position == new Vector3(345, -95, 0));
		// HP 30 less the Last Gasp's 1 gives 29; coins 5 plus the Bat's 5 give 10; the unused
		// potion leaves the count at 1.
		Assert.Equal((29, 10, 1), (d.hp, d.coins, d.consumables.Count));
		Assert.Contains("room 7, Mobile", Status(p));
		Assert.True(GameObject.FindGameObjectWithTag("MapCamera").camera.enabled);
	}

	[Fact]
	public void BeatingTheBossLoadsYouWin()
	{
		Play p = new Play(1).ToGauntlet();
		MonsterNPC boss = Engine.AllObjects().Select(go => go.GetComponent<BossRoom>()).First(r => r != null).monsterNPC;
		// As the player's Select on a faced monster does.
		boss.OnInteract(Play.Find<DumbWalkingCode>());
		p.Type("wait 4");
		Assert.Contains("battler: Ogre HP 24/24", Status(p));
		Assert.Contains("song: BossBattle", Status(p));
		Win(p);
		Assert.Equal("You Win", p.host.Scene);
		p.NoErrors();
	}

	[Fact]
	public void TurnFlowPreemptiveThenRoundsWithTheRingMenu()
	{
		// The Slime's shield of 3 comes before any round, so both enemies' turn counts are still
		// 0.
		Play p = Fight("Sword|Quake");
		Enemy slime = Get<Enemy>("Slime"), bat = Get<Enemy>("Bat");
		// The Slime's preemptive shield went up before the first round; no enemy has had a turn.
		Assert.Contains("battler: Slime HP 12/12 JP 0/0 SP 3", Status(p));
		Assert.Equal(0, slime.myTurnCount + bat.myTurnCount);
		p.Type("down");
		Assert.Contains("ring: main > Item", Status(p));
		// Back up to Attack, open the attack ring, then move to Quake.
		p.Type("up", "select", "down");
		Assert.Contains("ring: attack > Quake (JP 4)", Status(p));
		// With JP 3, below Quake's cost of 4, the select below leaves the ring on Quake.
		Get<Ally>("Hero").jp = 3;
		p.Type("select");
		Assert.Contains("ring: attack > Quake (JP 4)", Status(p));
		p.Type("cancel");
		Assert.Contains("ring: main > Attack", Status(p));
		// Open the attack ring, pick the Sword, then move the target ring from the Slime to the
		// Bat.
		p.Type("select", "select", "down");
		Assert.Contains("ring: target enemy > Bat", Status(p));
		p.Type("cancel");
		Assert.Contains("ring: attack > Sword", Status(p));
		// Sword, down to the Bat, confirm; the ring leaves the status while the swing plays.
		p.Type("select", "down", "select");
		Assert.DoesNotContain("ring:", Status(p));
		Until(p, "ring: main");
		Assert.Contains("battler: Bat HP 4/8", Status(p));
		// The Hero is on its second turn and each enemy has had one.
		Assert.Equal(new[] { 2, 1, 1 }, new[] { Get<Ally>("Hero").myTurnCount, slime.myTurnCount, bat.myTurnCount });
	}

	[Theory]
	[InlineData("Sling|Sword", "select,select,select,wait 0.5", "Slime HP 12/12 JP 0/0 SP 0 [Poison 3]")]
	[InlineData("Quake|Sword", "select,select,select,wait 1", "Slime HP 11/12 JP 0/0 SP 0\n", "Bat HP 5/8", "Hero HP 27/30 JP 6/10")]
	[InlineData("Ward|Sword", "select,select,wait 1", "Hero HP 30/30 JP 8/10 SP 4 impulse 10 coins 5 [Shielding 3]")]
	[InlineData("Moon Blade|Sword", "select,select,select,wait 1", "Slime HP 12/12 JP 0/0 SP 0 [Sleep 3]", "Hero attack0 Sun Blade")]
	public void EachWeaponKindLandsItsHit(string weapons, string commands, params string[] expected)
	{
		Play p = Fight(weapons);
		// Each row's commands are split on commas; the title of the Hero's attack0 is appended to
		// the status so a row can check it.
		p.Type(commands.Split(','));
		string s = Status(p) + "Hero attack0 " + Get<Ally>("Hero").attack0.GetTitle();
		foreach (string e in expected) Assert.Contains(e, s);
	}

	[Theory]
	[InlineData("wait 0.05", "HP 10/12", false)]
	[InlineData("wait 0.2", "HP 8/12", true)]
	public void SelectInsideTheHitWindowLandsTheSweetSpot(string wait, string slime, bool sweet)
	{
		// The Sword lands at 0.45 s into its swing; its window is 0.38 to 0.52 s. The target's
		// Select comes 0.27 s into the swing.
		Play p = Fight();
		// The third select confirms the Slime at 0.27 s into the swing, so 0.05 s puts the press
		// near 0.32 s, before the window, and 0.2 s near 0.47 s, inside it.
		p.Type("select", "select", "select", wait, "select");
		Assert.Equal(sweet, Play.Find<AttackAnimationScreenFX>() != null);
		Assert.Contains(sweet ? "7" : "5", Engine.AllObjects().Select(go => go.GetComponent<CombatText>()).Where(c => c != null).Select(c => c.textMesh.text));
		// The Slime's shield of 3 takes from the hit: a plain 5 leaves 12 - 2 = 10, a sweet-spot 7
		// leaves 12 - 4 = 8.
		Assert.Contains("battler: Slime " + slime + " JP 0/0 SP 0", Status(p));
	}

	[Fact]
	public void APressOnTheSecondFrameOfAOneHitSwingIsNoSweetSpot()
	{
		// The first frame's press is ignored; the second frame is far from the Sword's one hit at 0.45 s.
		Play p = Fight();
		p.Type("select", "select");
		AttackAnimation sword = Get<Ally>("Hero").attack0.atkAnimation;
		Input.HoldButton("Select");
		// A press is made on each frame and released after it, up to 60 frames, until the swing's
		// first frame has played; HoldButton counts as down only when the button was not already
		// held, so each hold is a fresh press.
		for (int f = 0; f < 60 && sword.playFrame < 1; f++)
		{
			p.host.Frames(1);
			Input.ReleaseAll();
		}
		Input.HoldButton("Select");
		p.host.Frames(1);
		Input.ReleaseAll();
		// The second press lands on frame 2 and counts as an attempt but gives no screen effect.
		Assert.Equal((2, true), (sword.playFrame, sword.attemptedSS));
		Assert.True(Play.Find<AttackAnimationScreenFX>() == null);
		p.Type("wait 1");
		// The plain hit of 5, less the shield of 3, leaves 10.
		Assert.Contains("battler: Slime HP 10/12", Status(p));
	}

	[Fact]
	public void AQuakeWithoutTheSweetSpotPlaysTheTargetsHurtAnimation()
	{
		Play p = Fight("Quake|Sword");
		// The 0.35 s wait comes after the Quake's target is confirmed.
		p.Type("select", "select", "select", "wait 0.35");
		SpriteAnimationManager bat = Get<Enemy>("Bat").sprite;
		// currAnimNum is read through Build.Get, as the test reads it from outside the class.
		Assert.Equal("hurt", bat.animations[(int)Build.Get(bat, "currAnimNum")].name);
	}

	[Theory]
	[InlineData(true, "Hero HP 29/30")]
	[InlineData(false, "Hero HP 27/30")]
	public void SelectInsideAnEnemyHitsWindowBlocksHalfOfIt(bool block, string hero)
	{
		Play p = Fight();
		// Sword on the Bat; the Slime's Tackle comes next.
		p.Type("select", "select", "down", "select");
		AttackAnimation tackle = Get<Enemy>("Slime").actions[0].attack.atkAnimation;
		// Waits in 0.01 s steps, up to 600, until the Tackle has played at least 0.4 s.
		for (int f = 0; f < 600 && (!tackle.isPlaying || tackle.timeIntoAnimation < 0.4f); f++) p.Type("wait 0.01");
		p.Type(block ? "select" : "wait 0.25");
		// Unblocked, the Tackle costs the Hero 3 HP; a blocked press leaves 1 of them.
		Assert.Contains(hero, Status(p));
	}

	[Fact]
	public void ConditionsTickAtTurnStartAndSleepOrKnockdownSkipTurns()
	{
		Play p = Fight();
		Ally hero = Get<Ally>("Hero");
		// Each condition starts at the count ApplyCondition gives, which the status then shows one
		// lower after the Hero's turn starts.
		foreach (Cond c in new[] { Cond.Poison, Cond.Bleed, Cond.Shielding }) hero.ApplyCondition(c);
		Get<Enemy>("Slime").ApplyCondition(Cond.Sleep);
		Get<Enemy>("Bat").ApplyCondition(Cond.Knockdown);
		SwordOnTheBat(p);
		// No enemy attacked; the shield's 1 point took the poison's 1 and the bleed's 1 got through.
		string s = Status(p);
		Assert.Contains("Hero HP 29/30 JP 10/10 SP 0 impulse 10 coins 5 [Poison 2, Bleed 2, Shielding 2]", s);
		Assert.Contains("Slime HP 12/12 JP 0/0 SP 3 [Sleep 2]", s);
		// The "\n" checks that the Bat's Knockdown is gone with no condition left; it still took
		// the Sword's 4.
		Assert.Contains("Bat HP 4/8 JP 0/0 SP 0\n", s);
	}

	[Fact]
	public void ForceRaisesTheAttackOnlyWhileItLasts()
	{
		Play p = Fight();
		Ally hero = Get<Ally>("Hero");
		// Force is set to 1 turn directly, not through ApplyCondition.
		hero.conditions[Cond.Force] = 1;
		SwordOnTheBat(p);
		// After one round the modifier is 1.5; after the next, with Force spent, it is back to 1.
		Assert.Equal(1.5f, hero.currentAttackPercentModifier);
		SwordOnTheBat(p);
		Assert.Equal(1f, hero.currentAttackPercentModifier);
	}

	[Fact]
	public void AConsumableIsUsedAndGone()
	{
		Play p = Fight(null, d => d.consumables.Add(BattleContent.consumables[0]));
		Ally hero = Get<Ally>("Hero");
		hero.hp = 10;
		// Down to Item, then open the item ring.
		p.Type("down", "select");
		Assert.Contains("ring: item > Potion", Status(p));
		p.Type("select", "wait 1");
		// The potion heals 8: 10 + 8 = 18.
		Assert.Contains("Hero HP 18/30", Status(p));
		Assert.Empty(hero.consumables);
		Assert.Empty(hero.consumableObjects);
	}

	[Fact]
	public void TheRelicStrikesBackAtWhoeverHitTheHero()
	{
		Play p = Fight(null, d => d.relics.Add(BattleContent.relics[0]));
		Get<Enemy>("Slime").ApplyCondition(Cond.Sleep);
		SwordOnTheBat(p);
		// The sleeping Slime let the Bat bite first; the Retort (3 + attack 1, less its defence 1)
		// answered the Bat.
		string s = Status(p);
		// The Sword's 4 and the Retort's 3 take the Bat from 8 to 1; its bite cost the Hero 3.
		Assert.Contains("Bat HP 1/8", s);
		Assert.Contains("Slime HP 12/12 JP 0/0 SP 3 [Sleep 2]", s);
		Assert.Contains("Hero HP 27/30", s);
	}

	[Fact]
	public void AFullImpulseMeterGivesTheHeroAnExtraTurn()
	{
		Play p = Fight();
		Ally hero = Get<Ally>("Hero");
		// impulse is set through Build.Set; each Hero turn adds 10 (compare "impulse 10" after a
		// round above).
		Build.Set(hero, "impulse", 95);
		p.Type("select", "select", "select");
		Until(p, "ring: main");
		// 95 + 10 = 105 fills the meter; the extra turn uses 100 and leaves 5.
		Assert.Contains("impulse 5", Status(p));
		Assert.Equal(2, hero.myTurnCount);
		// The Slime has taken no turn, so the extra turn came before the enemies'.
		Assert.Equal(0, Get<Enemy>("Slime").myTurnCount);
	}

	[Fact]
	public void TheBattleTestReloadsAfterAWinAndKeepsTheHerosState()
	{
		Play p = Fight("Quake|Sword");
		Assert.Equal("TheGauntlet", p.host.Scene);
		Enemy slime = Get<Enemy>("Slime");
		slime.hp = 1;
		slime.sp = 0;
		Get<Enemy>("Bat").hp = 1;
		// Quake hits both enemies, each at 1 HP with no shield.
		p.Type("select", "select", "select");
		Until(p, "Bat HP 0/8 JP 0/0 SP 0 dead");
		// The manager of the won battle is kept so the test can check it is gone once the next
		// battle shows a fresh Slime.
		BattleManager won = Play.Find<BattleManager>();
		Until(p, "Slime HP 12/12");
		Assert.True(won == null);
		Until(p, "ring: main");
		// Quake's recoil (2 + attack 1) and the Bat's Last Gasp (1) carried into the new battle.
		Assert.Contains("Hero HP 26/30 JP 6/10", Status(p));
		Assert.Contains("Slime HP 12/12 JP 0/0 SP 3", Status(p));
	}

	[Fact]
	public void LosingLoadsYouLose()
	{
		Play p = Fight();
		Get<Ally>("Hero").hp = 1;
		p.Type("select", "select", "select", "wait 6");
		Assert.Equal("You Lose", p.host.Scene);
		p.NoErrors();
	}

	// ---- the rules the jobs rest on ----

	/// <summary>A battler as its prefab makes it, outside a battle: awake, at full HP.</summary>
	static T Spawn<T>(GameObject prefab) where T : Stats
	{
		T s = ((GameObject)Object.Instantiate(prefab)).GetComponent<T>();
		// Instantiate alone leaves hp as the prefab has it, so it is raised to maxHp.
		s.hp = s.maxHp;
		return s;
	}

	static string State(Stats s)
	{
		// Only conditions with a count above 0 are listed, in the dictionary's order, as "Name
		// count".
		return "HP " + s.hp + " SP " + s.sp + " [" + string.Join(", ", s.conditions.Where(c => c.Value > 0).Select(c => c.Key + " " + c.Value)) + "]";
	}

	[Theory]
	[InlineData("", 12, 2, 0, 9, 1f, Kind.Damage, Cond.None, "HP 5 SP 0 [] 8")]
	[InlineData("", 12, 5, 0, 1, 1f, Kind.Damage, Cond.None, "HP 11 SP 0 [] 8")]
	[InlineData("Vulnerable", 12, 2, 0, 9, 1f, Kind.Damage, Cond.None, "HP 2 SP 0 [Vulnerable 3] 8")]
	[InlineData("Toughness", 12, 2, 0, 9, 1f, Kind.Damage, Cond.None, "HP 8 SP 0 [Toughness 3] 8")]
	[InlineData("Dodge", 12, 0, 0, 9, 1f, Kind.Damage, Cond.Poison, "HP 12 SP 0 [Dodge 3] 8")]
	[InlineData("Sleep", 12, 0, 0, 2, 1f, Kind.Damage, Cond.Bleed, "HP 10 SP 0 [Bleed 3] 8")]
	[InlineData("", 12, 0, 3, 5, 1f, Kind.Damage, Cond.None, "HP 10 SP 0 [] 8")]
	[InlineData("", 12, 0, 6, 5, 1f, Kind.Damage, Cond.None, "HP 12 SP 1 [] 8")]
	[InlineData("Thorns", 12, 0, 0, 2, 1f, Kind.Damage, Cond.None, "HP 10 SP 0 [Thorns 3] 5")]
	[InlineData("Dodge,Thorns", 12, 0, 0, 2, 1f, Kind.Damage, Cond.None, "HP 12 SP 0 [Dodge 3, Thorns 3] 5")]
	[InlineData("", 5, 0, 0, 20, 1f, Kind.Healing, Cond.None, "HP 12 SP 0 [] 8")]
	[InlineData("", 5, 9, 0, 0, 1f, Kind.Healing, Cond.Force, "HP 6 SP 0 [Force 3] 8")]
	[InlineData("", 12, 0, 90, 20, 1f, Kind.Shielding, Cond.None, "HP 12 SP 99 [] 8")]
	public void TakeHitResolvesAgainstDefenceConditionsAndShield(string had, int hp, int def, int sp, int power, float percent, Kind kind, Cond condition, string expected)
	{
		// The host is built only so the engine holds a fresh game; the object is not kept.
		new GameHost(1, GauntletStarter.GameMode.BattleTest);
		Enemy slime = Spawn<Enemy>(BattleContent.slime), bat = Spawn<Enemy>(BattleContent.bat);
		slime.hp = hp;
		slime.def = def;
		slime.sp = sp;
		foreach (string c in had.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)) slime.conditions[(Cond)System.Enum.Parse(typeof(Cond), c)] = 3;
		// The Bat (attack 0, defence 1) hits the Slime; Thorns sends 2 x the Slime's attack back.
		slime.atk = 2;
		slime.TakeHit(bat, new BattleEnum.AttackParams(power, percent, kind, condition));
		Assert.Equal(expected, State(slime) + " " + bat.hp);
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(Cond.Poison, 1, Cond.Poison, "[Poison 3]")]
	[InlineData(Cond.Poison, 5, Cond.Poison, "[Poison 5]")]
	[InlineData(Cond.Force, 3, Cond.Weakness, "[Weakness 3]")]
	[InlineData(Cond.Weakness, 2, Cond.Force, "[Force 3]")]
	[InlineData(Cond.Toughness, 3, Cond.Vulnerable, "[Vulnerable 3]")]
	[InlineData(Cond.Vulnerable, 3, Cond.Toughness, "[Toughness 3]")]
	[InlineData(Cond.Knockdown, 0, Cond.Knockdown, "[Knockdown 1]")]
	[InlineData(Cond.Sleep, 2, Cond.None, "[Sleep 2]")]
	public void ApplyConditionRefreshesButNeverShortensAndCancelsItsOpposite(Cond had, int count, Cond applied, string expected)
	{
		new GameHost(1, GauntletStarter.GameMode.BattleTest);
		Ally hero = Spawn<Ally>(BattleContent.hero);
		hero.conditions[had] = count;
		hero.ApplyCondition(applied);
		// EndsWith skips the HP and SP part of State.
		Assert.EndsWith(expected, State(hero));
	}

	[Theory]
	[InlineData(Param.HPGreaterThanX, 10, 12, 0, 1)]
	[InlineData(Param.HPGreaterThanX, 12, 12, 0, 0)]
	[InlineData(Param.HPLessThanX, 8, 7, 0, 1)]
	[InlineData(Param.TurnNumberEqualsX, 2, 12, 1, 1)]
	[InlineData(Param.TurnNumberGreaterThanX, 2, 12, 1, 0)]
	[InlineData(Param.TurnNumberLessThanX, 2, 12, 0, 1)]
	[InlineData(Param.EveryXTurns, 3, 12, 5, 1)]
	[InlineData(Param.EveryXTurns, 3, 12, 3, 0)]
	[InlineData(Param.RandomXPercent, 100, 12, 0, 1)]
	[InlineData(Param.EnemiesAliveEqualsX, 2, 12, 0, 1)]
	[InlineData(Param.EnemiesAliveEqualsX, 1, 12, 0, 0)]
	[InlineData(Param.HasBeenUsedLessThanXTimes, 1, 12, 0, 1)]
	[InlineData(Param.HasConditionNumberX, (int)Cond.Prepared, 12, 0, 1)]
	public void AnEnemyActionQualifiesByItsParameter(Param parameter, int x, int hp, int turnsTaken, int used)
	{
		// The Slime's Acid (priority 2) gets the parameter; its Tackle (priority 1) always qualifies.
		Play p = Fight();
		Enemy slime = Get<Enemy>("Slime");
		// actions[1] is the Acid; used is 1 when it was picked on the Slime's one turn of the
		// round and Tackle otherwise.
		slime.actions[1].parameter1 = parameter;
		slime.actions[1].x1 = x;
		slime.hp = hp;
		// turnsTaken counts earlier turns: with 1 taken this is turn 2, so TurnNumberEqualsX 2
		// passes and GreaterThanX 2 fails; EveryXTurns 3 passes at 5 taken (turn 6) and fails at 3
		// (turn 4).
		slime.myTurnCount = turnsTaken;
		if (parameter == Param.HasConditionNumberX) slime.ApplyCondition(Cond.Prepared);
		SwordOnTheBat(p);
		// Exactly one action is used in the one turn.
		Assert.Equal(new[] { 1 - used, used }, slime.actions.Select(a => a.timesUsed));
	}

	[Fact]
	public void AFallbackUseCountsTowardAnActionsLimit()
	{
		// Tackle may be picked once and Acid never qualifies, so the second turn falls back to Tackle.
		Play p = Fight();
		Enemy slime = Get<Enemy>("Slime");
		slime.actions[0].parameter1 = Param.HasBeenUsedLessThanXTimes;
		slime.actions[0].x1 = 1;
		slime.actions[1].parameter1 = Param.HPLessThanX;
		slime.actions[1].x1 = 1;
		// Two rounds, so the Slime takes two turns; the second use of Tackle comes after its limit
		// of 1 is reached.
		SwordOnTheBat(SwordOnTheBat(p));
		Assert.Equal(new[] { 2, 0 }, slime.actions.Select(a => a.timesUsed));
	}

	[Theory]
	[InlineData(AllyInterruptListener.InterruptType.DamageTaken, 3, true, 10, 3, Cond.None, "True False")]
	[InlineData(AllyInterruptListener.InterruptType.DamageTaken, 3, false, 10, 3, Cond.None, "True True")]
	[InlineData(AllyInterruptListener.InterruptType.DamageTaken, 3, true, 10, 2, Cond.None, "False False")]
	[InlineData(AllyInterruptListener.InterruptType.HPisAtOrBelow, 10, true, 10, 1, Cond.None, "True False")]
	[InlineData(AllyInterruptListener.InterruptType.HPisAtOrBelow, 10, true, 11, 1, Cond.None, "False False")]
	[InlineData(AllyInterruptListener.InterruptType.GainedCondition, (int)Cond.Sleep, true, 10, 1, Cond.Sleep, "True False")]
	[InlineData(AllyInterruptListener.InterruptType.GainedCondition, (int)Cond.Sleep, true, 10, 1, Cond.Thorns, "False False")]
	[InlineData(AllyInterruptListener.InterruptType.RandomChance, 99, false, 10, 1, Cond.None, "True True")]
	public void AnInterruptListenerAnswersItsTrigger(AllyInterruptListener.InterruptType type, int parameter, bool once, int hp, int damage, Cond condition, string expected)
	{
		new GameHost(1, GauntletStarter.GameMode.BattleTest);
		// The listener is taken from the first relic's attack object and then reconfigured for
		// each row.
		GameObject relicAttack = BattleContent.relics[0].GetComponent<Relic>().ReturnAttackObject();
		AllyInterruptListener listener = ((GameObject)Object.Instantiate(relicAttack)).GetComponent<AllyInterruptListener>();
		listener.type = type;
		listener.interruptParameter = parameter;
		listener.onlyOncePerBattle = once;
		// The same check runs twice; with onlyOncePerBattle the second call gives False even when
		// the first fired. DamageTaken 3 fires on 3 damage but not on 2, and HPisAtOrBelow 10
		// fires at 10 but not 11.
		Assert.Equal(expected, listener.CheckForInterrupt(hp, damage, condition) + " " + listener.CheckForInterrupt(hp, damage, condition));
	}

	[Theory]
	[InlineData("Slime", false, true, 5)]
	[InlineData("Bat", false, false, 10)]
	[InlineData("Bat", true, false, 5)]
	public void ADeathAttackDefersDeathUnlessAsleep(string victim, bool asleep, bool deadAtOnce, int coins)
	{
		Play p = Fight();
		Enemy e = Get<Enemy>(victim);
		// A hit of 50 is far above either enemy's HP.
		e.TakeHit(Get<Ally>("Hero"), new BattleEnum.AttackParams(50, 1f, Kind.Damage, Cond.None));
		// Sleep is applied after the hit, before the death is checked.
		if (asleep) e.ApplyCondition(Cond.Sleep);
		Assert.Equal(deadAtOnce, e.AmIDead());
		p.Type("select", "select", "select");
		Until(p, "ring: main");
		Assert.True(e.AmIDead());
		// The Slime drops nothing, so coins stay 5; the awake Bat's Last Gasp adds 5; the sleeping
		// Bat still dies later but adds no coins.
		Assert.Contains("coins " + coins, Status(p));
	}

	[Fact]
	public void AnOutAndBackArcProjectileReachesTheTargetAtHalfTimeAndComesBack()
	{
		GameHost host = new GameHost(1, GauntletStarter.GameMode.BattleTest);
		AttackAnimationProjectile shot = new GameObject("Boomerang").AddComponent<AttackAnimationProjectile>();
		shot.projectileType = AttackAnimationProjectile.ProjectileType.TweenTowardTargetThenReturnToOrigin;
		shot.moveShape = AttackAnimationProjectile.MovementShape.Arc;
		shot.maxYOffset = 10;
		// Duration 1 s, target 60 units along x.
		shot.Setup(1f, new Vector3(60, 0, 0));
		host.Wait(0.5f);
		// At half time the shot is at the target and, at the end of the arc, back at height 0.
		Assert.InRange(shot.transform.position.x, 59f, 60f);
		Assert.InRange(shot.transform.position.y, -1f, 1f);
		host.Wait(0.48f);
		// At 0.98 s it is nearly home, within 3 units of the origin.
		Assert.InRange(shot.transform.position.x, 0f, 3f);
	}

	/// <summary>Sheets whose float steps do not add up: each frame sits on its own row and column.</summary>
	[Fact]
	public void EveryFrameOfASpriteSheetGetsItsRowAndColumn()
	{
		GameHost host = new GameHost(1, GauntletStarter.GameMode.BattleTest);
		foreach (int n in new[] { 3, 5, 6, 7 })
		{
			// Built as the host builds a scene: Awake once the fields are set.
			Engine.building = true;
			GameObject go = new GameObject("Sheet");
			Build.Render(go);
			SpriteAnimationManager sheet = go.AddComponent<SpriteAnimationManager>();
			sheet.framesX = sheet.framesY = n;
			// The single animation shows only the last frame, n x n - 1.
			sheet.animations = new[] { new SpriteAnimationManager.SpriteAnimation("last", n * n - 1, n * n - 1, 12f, true) };
			Engine.FinishBuilding();
			host.Frames(1);
			sheet.Play("last");
			host.Frames(1);
			Vector2 offset = go.renderer.material.mainTextureOffset;
			// The last frame sits in column n - 1 of row 0: for n = 3, frame 8 gives offset x 2/3,
			// about 0.6667, and y 0.
			Assert.Equal((System.Math.Round((n - 1) / (double)n, 4), 0.0), (System.Math.Round(offset.x, 4), System.Math.Round(offset.y, 4)));
		}
		// No frame of any sheet may log an engine error.
		Assert.Empty(Engine.errors);
	}
}
