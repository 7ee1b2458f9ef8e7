using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Step = AttackAnimation.AnimationStep;
using StepType = AttackAnimation.StepType;
using To = AttackAnimation.GoToPosition;
using Scheme = BattleEnum.TargetScheme;
using Kind = BattleEnum.AttackType;
using Cond = BattleEnum.Condition;
using Param = Enemy.ActionParameters;

/// <summary>
/// The battles: the battle prefab, the ally, the enemies, weapons, attacks, consumables and relics.
/// </summary>
public static class BattleContent
{
	/// <summary>Weapon item prefabs (Weapon component); the first two are the starting ones.</summary>
	public static List<GameObject> weapons, startingWeapons;
	/// <summary>Relic item prefabs (Relic component).</summary>
	public static List<GameObject> relics;
	/// <summary>Consumable item prefabs (Consumable + ItemAttack).</summary>
	public static List<GameObject> consumables;
	/// <summary>The battle rig (a root far from the map with its own camera; its child holds the BattleManager), and the hero and monster prefabs.</summary>
	public static GameObject battlePrefab, hero, slime, bat, ogre;

	/// <summary>The sweet-spot screen flash, and the other effects the attacks spawn.</summary>
	static GameObject flash, floaty, conditionIcon, slash, burst, arrow;
	/// <summary>
	/// The order must match the main ring's three options, since Ring() indexes this array with the
	/// main ring's current option.
	/// </summary>
	static readonly string[] MainOptions = { "Attack", "Item", "Defend" };

	/// <summary>
	/// Order matters here. The effects are built first because Melee(), Shot(), Cast() and
	/// MakeAttack read those fields when they are called, so calling them earlier would store
	/// nulls. The hero is built before Rig(), which stores it as the ally object.
	/// </summary>
	public static void BuildPrefabs()
	{
		flash = Build.Obj("SweetSpotFlash");
		Build.Render(flash);
		AttackAnimationScreenFX fx = Build.Add<AttackAnimationScreenFX>(flash);
		fx.lifetime = 0.3f;
		fx.flashColor = AttackAnimationScreenFX.ColorEnum.White;
		Build.Prefab(flash);

		floaty = Build.Obj("FloatyNumber");
		Build.Render(floaty);
		CombatText number = Build.Add<CombatText>(floaty);
		number.textMesh = Build.Add<TextMesh>(floaty);
		number.lifetime = 1f;
		number.distance = 5f;
		Build.Prefab(floaty);

		conditionIcon = Build.Obj("ConditionIcon");
		Build.Render(conditionIcon);
		GuiCondition icon = Build.Add<GuiCondition>(conditionIcon);
		icon.powerCounter = Build.Text("Count", conditionIcon.transform, 4, -2);
		icon.poisonIcon = Build.Mat("Poison"); icon.forceIcon = Build.Mat("Force"); icon.weaknessIcon = Build.Mat("Weakness");
		icon.dodgeIcon = Build.Mat("Dodge"); icon.knockdownIcon = Build.Mat("Knockdown"); icon.shieldingIcon = Build.Mat("Shielding");
		icon.preparedIcon = Build.Mat("Prepared"); icon.sleepIcon = Build.Mat("Sleep"); icon.thornsIcon = Build.Mat("Thorns");
		icon.bleedingIcon = Build.Mat("Bleed"); icon.toughnessIcon = Build.Mat("Toughness"); icon.vulnerableIcon = Build.Mat("Vulnerable");
		Build.Prefab(conditionIcon);

		slash = Build.Effect("Slash", 0.3f);
		burst = Build.Effect("Burst", 0.5f);
		arrow = Build.Obj("Arrow");
		Build.Render(arrow);
		Build.Add<AttackAnimationProjectile>(arrow).spinSpeed = 0f;
		Build.Prefab(arrow);

		// Weapons: a melee and a projectile to start with; an all-enemies attack with recoil, a
		// self shield, and a cycling pair of blades to find.
		GameObject sword = Move("Sword", "Strike one foe up close.", Scheme.Enemy, Kind.Damage, 4, Cond.None, Melee());
		GameObject sling = Move("Sling", "A stone that poisons.", Scheme.Enemy, Kind.Damage, 2, Cond.Poison, Shot());
		// Costs 4 JP. The recoil below hits the hero with power 2 after the power-3 hit on every
		// enemy.
		AllyAttack quake = Move("Quake", "Shake every foe; hurts you too.", Scheme.AllEnemies, Kind.Damage, 3, Cond.None, Cast(), 4).GetComponent<AllyAttack>();
		quake.recoil = new AllyAttack.RecoilAttack(true, new BattleEnum.AttackParams(2, 1f, Kind.Damage, Cond.None), "hurt", 0.6f);
		GameObject ward = Move("Ward", "Shield yourself.", Scheme.Self, Kind.Shielding, 4, Cond.Shielding, Cast(), 2);
		AllyAttack moon = Move("Moon Blade", "Lulls a foe to sleep, then turns.", Scheme.Enemy, Kind.Damage, 2, Cond.Sleep, Melee()).GetComponent<AllyAttack>();
		AllyAttack sun = Move("Sun Blade", "A hard blow, then turns.", Scheme.Enemy, Kind.Damage, 6, Cond.None, Melee()).GetComponent<AllyAttack>();
		// The two blades point at each other. Sun Blade is not in the weapons list, so it is only
		// reached by cycling from Moon Blade.
		moon.cycle = new AllyAttack.CycleAttack(true, sun.gameObject);
		sun.cycle = new AllyAttack.CycleAttack(true, moon.gameObject);
		weapons = new List<GameObject> {
			Wield("Sword", sword, Weapon.TargetTag.Enemy, Weapon.ConditionTag.None, Weapon.CostTag.None),
			Wield("Sling", sling, Weapon.TargetTag.Enemy, Weapon.ConditionTag.Poison, Weapon.CostTag.None),
			Wield("Quake", quake.gameObject, Weapon.TargetTag.AllEnemies, Weapon.ConditionTag.None, Weapon.CostTag.SelfHarm),
			Wield("Ward", ward, Weapon.TargetTag.Self, Weapon.ConditionTag.Shielding, Weapon.CostTag.JP),
			Wield("Moon Blade", moon.gameObject, Weapon.TargetTag.Enemy, Weapon.ConditionTag.Sleep, Weapon.CostTag.Cycle),
		};
		// The first two entries, Sword and Sling, are the starting weapons, so reordering the list
		// changes them.
		startingWeapons = weapons.Take(2).ToList();

		// A ring that strikes back at whoever lands a hit, once a battle.
		GameObject retort = Move("Retort", "Strikes back.", Scheme.Enemy, Kind.Damage, 3, Cond.None, Melee());
		// The listener sits on the relic's attack object, so the ring's strike fires on damage
		// taken, at most once per battle.
		AllyInterruptListener listener = Build.Add<AllyInterruptListener>(retort);
		listener.type = AllyInterruptListener.InterruptType.DamageTaken;
		listener.interruptParameter = 1;
		listener.onlyOncePerBattle = true;
		GameObject ring = Item<Relic>("Retort Ring", "Strikes back at the first foe to hurt you each battle.");
		ring.GetComponent<Relic>().attackObject = retort;
		relics = new List<GameObject> { ring };

		// Move only checks that a type is given; any non-null type builds an ItemAttack rather
		// than an AllyAttack.
		GameObject potion = Move("Potion", "Heals 8 HP.", Scheme.Self, Kind.Healing, 8, Cond.None, Cast(), 0, typeof(ItemAttack));
		// Move named it "Potion Attack"; it is renamed so the object carries the item's name.
		potion.name = "Potion";
		Consumable drink = Build.Add<Consumable>(potion);
		drink.type = Consumable.ConsumableType.Attack;
		drink.icon = drink.iconMaterial = Build.Mat("Potion");
		drink.itemName = "Potion";
		drink.itemDescription = "Heals 8 HP.";
		// The consumable and its attack live on the same object.
		drink.linkedAttack = potion.GetComponent<ItemAttack>();
		consumables = new List<GameObject> { potion };

		hero = Hero();
		// Slime has 12 HP and 0 attack and defence. Acid uses HPLessThanX with X = 8 and priority
		// 2, above Tackle's 1.
		slime = Monster("Slime", 12, 0, 0, m => {
			m.preemptiveAttacks = new[] { Foe(m, "Harden", Scheme.Self, Kind.Shielding, 3, Cond.None) };
			m.actions = new[] {
				Action("Tackle", Foe(m, "Tackle", Scheme.Ally, Kind.Damage, 3, Cond.None), Param.Always, 1, 1),
				Action("Acid", Foe(m, "Acid", Scheme.Ally, Kind.Damage, 2, Cond.Poison), Param.HPLessThanX, 8, 2),
			};
		});
		// Bat has 8 HP. Screech uses EveryXTurns with X = 2.
		bat = Monster("Bat", 8, 0, 1, m => {
			m.actions = new[] {
				Action("Bite", Foe(m, "Bite", Scheme.Ally, Kind.Damage, 2, Cond.Bleed), Param.Always, 1, 1),
				Action("Screech", Foe(m, "Screech", Scheme.Ally, Kind.Damage, 4, Cond.None), Param.EveryXTurns, 2, 2),
			};
			// Its last gasp drops coins on the hero.
			m.deathAttack = Foe(m, "Last Gasp", Scheme.Ally, Kind.Damage, 1, Cond.None);
			// Coins with a value of 5.
			m.deathAttack.miscellaneous = new EnemyAttack.Miscellaneous(true, BattleEnum.AttackMiscVariable.Coins, 5);
		});
		ogre = Monster("Ogre", 24, 1, 1, m => {
			m.actions = new[] { Action("Club", Foe(m, "Club", Scheme.Ally, Kind.Damage, 4, Cond.None), Param.Always, 1, 1) };
		});
		// Built last, because the rig reads the hero and the shared effects.
		battlePrefab = Rig();
	}

	/// <summary>TheGauntlet: the battle rig, which fights the test encounter.</summary>
	public static void Gauntlet() { Object.Instantiate(battlePrefab); }

	public static void Region(RegionBattleData region)
	{
		region.possibleEncounters = new[] { Encounter("Slime", slime, bat) };
		region.possibleBosses = new[] { Encounter("Ogre", ogre) };
		// The test encounter is the same line-up as the region's one random encounter.
		region.testEncounter = Encounter("Slime", slime, bat);
		region.battlePrefab = battlePrefab;
	}

	/// <summary>
	/// Each call makes a new Encounter with its own copy of the monster list.
	/// </summary>
	static RegionBattleData.Encounter Encounter(string sprite, params GameObject[] monsters)
	{
		RegionBattleData.Encounter e = new RegionBattleData.Encounter();
		e.npcSpriteMaterial = Build.Mat(sprite);
		e.monsters = monsters.ToList();
		e.battleBackground = Build.Mat("Forest Clearing");
		return e;
	}

	// ---- attacks ----

	static Step S(StepType type, To to, float seconds, GameObject spawn = null, string anim = "")
	{
		Step s = new Step();
		// The step name is only its type's name, so steps of the same type share a name.
		s.stepName = type.ToString();
		s.stepType = type;
		s.goToPosition = to;
		s.seconds = seconds;
		s.objectToSpawn = spawn;
		s.spriteAnimName = anim;
		return s;
	}

	// Every attack lands its hit at 0.45 s, so its sweet spot is 0.38 to 0.52 s in.
	static Step[] Melee() { return new[] { S(StepType.StepToPosition, To.TargetMeleePosition, 0.25f), S(StepType.MakeMelee, To.Self, 0, slash), S(StepType.Wait, To.Self, 0.35f, null, "attack"), S(StepType.StepToPosition, To.ActorOrigin, 0.25f) }; }
	/// <summary>
	/// The projectile step's 0.45 s matches hit1Time. The wait that follows lets the shot finish.
	/// </summary>
	static Step[] Shot() { return new[] { S(StepType.MakeProjectile, To.Target, 0.45f, arrow, "attack"), S(StepType.Wait, To.Self, 0.6f) }; }
	static Step[] Cast() { return new[] { S(StepType.Wait, To.Self, 0.2f, null, "cast"), S(StepType.MakeIndependentPFX, To.Self, 0, burst), S(StepType.Wait, To.Self, 0.5f) }; }

	/// <summary>An attack object: AudioSource, the animation its scheme needs, and the attack script.</summary>
	static T MakeAttack<T>(GameObject go, string name, Scheme target, Kind kind, int power, Cond condition, Step[] steps) where T : Attack
	{
		Build.Audio(go);
		// Only the two all-target schemes get the multitarget animation. Self, Enemy and Ally use
		// the single-target one.
		bool multi = target == Scheme.AllEnemies || target == Scheme.AllAllies;
		AttackAnimation anim = multi ? go.AddComponent<AttackMultitargetAnimation>() : go.AddComponent<AttackAnimation>();
		// Every attack shares this hit time, so each step list must land its hit at 0.45 s.
		anim.hit1Time = 0.45f;
		anim.steps = steps;
		anim.sweetSpotScreenFX = flash;
		anim.hitSFX = Build.Clip("hit");
		anim.sweetSpotSFX = Build.Clip("sweetspot");
		anim.missSFX = Build.Clip("miss");
		anim.dodgeSFX = Build.Clip("dodge");
		// Added by type so that AllyAttack, ItemAttack and EnemyAttack all share this path.
		T a = (T)go.AddComponent(typeof(T));
		a.targetType = target;
		a.hitParameters = new BattleEnum.AttackParams(power, 1f, kind, condition);
		a.battleText = name;
		// The material is looked up by the attack name, so renaming an attack changes its icon.
		a.attackMaterial = Build.Mat(name);
		return a;
	}

	/// <summary>
	/// jp defaults to 0, a free move. A null type builds an AllyAttack.
	/// </summary>
	static GameObject Move(string name, string description, Scheme target, Kind kind, int power, Cond condition, Step[] steps, int jp = 0, System.Type type = null)
	{
		GameObject go = Build.Obj(name + " Attack");
		AllyAttack a = type == null ? MakeAttack<AllyAttack>(go, name, target, kind, power, condition, steps) : MakeAttack<ItemAttack>(go, name, target, kind, power, condition, steps);
		a.attackTitle = name;
		a.attackDescription = description;
		a.juiceCost = jp;
		return Build.Prefab(go);
	}

	static EnemyAttack Foe(Enemy owner, string name, Scheme target, Kind kind, int power, Cond condition)
	{
		// Enemy attacks are children of their enemy, not prefabs of their own, so they go into the
		// monster's prefab.
		GameObject go = Build.Obj(name, owner.transform);
		// Self-targeted enemy attacks use Cast() and all others use Melee(), so enemies never use
		// Shot().
		return MakeAttack<EnemyAttack>(go, name, target, kind, power, condition, target == Scheme.Self ? Cast() : Melee());
	}

	static Enemy.EnemyAction Action(string name, EnemyAttack attack, Param p, int x, int priority)
	{
		Enemy.EnemyAction a = new Enemy.EnemyAction();
		a.actionName = name;
		a.attack = attack;
		a.parameter1 = p;
		a.x1 = x;
		// The second condition is always Always, so only parameter1 and x1 gate the action.
		a.parameter2 = Param.Always;
		a.priority = priority;
		return a;
	}

	public static GameObject Item<T>(string name, string description) where T : Items
	{
		GameObject go = Build.Obj(name);
		T item = (T)go.AddComponent(typeof(T));
		item.icon = Build.Mat(name);
		item.itemName = name;
		item.itemDescription = description;
		return Build.Prefab(go);
	}

	static GameObject Wield(string name, GameObject attack, Weapon.TargetTag target, Weapon.ConditionTag condition, Weapon.CostTag cost)
	{
		// The description is copied from the attack, so the attack object must carry an
		// AllyAttack.
		GameObject go = Item<Weapon>(name, attack.GetComponent<AllyAttack>().attackDescription);
		Weapon w = go.GetComponent<Weapon>();
		w.attackObject = attack;
		w.targetTag = target;
		w.conditionTag = condition;
		w.costTag = cost;
		return go;
	}

	// ---- battlers ----

	static readonly string[] Animations = { "idle", "attack", "cast", "hurt", "sweetspot", "dodge", "dead", "victory" };

	/// <summary>
	/// conditionX is -12 for the hero and 12 for monsters. The icons sit 10 units up.
	/// </summary>
	static void Battler(Stats s, float conditionX)
	{
		GameObject body = Build.Obj("Sprite", s.transform);
		s.sprite = Build.Sprite(body, Animations);
		s.conditionGuiGoesHere = Build.Obj("Conditions", s.transform, conditionX, 10).transform;
		s.floatyNumbers = floaty;
		s.conditionIcon = conditionIcon;
		s.bodyExplodePFX = burst;
	}

	static GameObject Hero()
	{
		GameObject go = Build.Obj("Hero");
		Build.Add<Actor>(go).type = BattleEnum.ActorType.Ally;
		Ally a = Build.Add<Ally>(go);
		a.isMainCharacter = true;
		Battler(a, -12);
		a.targetingCursorPosition = Build.Obj("Cursor", go.transform, 0, 14);
		a.impulsePFX = burst;
		return Build.Prefab(go);
	}

	static GameObject Monster(string name, int hp, int atk, int def, System.Action<Enemy> moves)
	{
		GameObject go = Build.Obj(name);
		Build.Add<Actor>(go).type = BattleEnum.ActorType.Enemy;
		Enemy e = Build.Add<Enemy>(go);
		e.maxHp = hp;
		e.atk = atk;
		e.def = def;
		Battler(e, 12);
		e.targetingCursorPosition = Build.Obj("Cursor", go.transform, 0, 14);
		e.healthBarBg = Build.Obj("HealthBarBg", go.transform, 0, -10);
		Build.Render(e.healthBarBg);
		// Same spot as the background bar, but at z -1, one unit nearer the battle camera, so it
		// draws over it.
		e.healthBar = Build.Obj("HealthBar", go.transform, 0, -10, -1);
		Build.Render(e.healthBar);
		// Runs after the enemy exists so Foe can parent the attacks under it, and before Prefab so
		// they are saved with it.
		moves(e);
		return Build.Prefab(go);
	}

	// ---- the rig ----

	static GameObject Rig()
	{
		// Sits 2000 units above the map so the battle camera sees only the battle.
		GameObject root = Build.Obj("Battle", null, 0, 2000, 0);
		Transform r = root.transform;
		// Pulled back to z -300, looking along +z, so the background at z 20 lies behind
		// everything.
		Build.Obj("BattleCamera", r, 0, 0, -300).AddComponent<Camera>();
		BattleManager bm = Build.Add<BattleManager>(Build.Obj("BattleManager", r));
		bm.allyObject = hero;
		bm.allyPositions = new List<Transform> { Build.Obj("AllyPosition", r, -45, -10).transform };
		// Three enemy slots; the encounters here use at most two.
		bm.enemyPositions = new List<Transform> {
			Build.Obj("EnemyPosition0", r, 25, 10).transform,
			Build.Obj("EnemyPosition1", r, 45, -15).transform,
			Build.Obj("EnemyPosition2", r, 60, 20).transform,
		};
		bm.winnerFireworks = Build.Effect("Fireworks", 3f);
		bm.backgroundSpriteObject = Build.Obj("Background", r, 0, 0, 20);
		Build.Render(bm.backgroundSpriteObject);

		GuiPlayerStats stats = Build.Add<GuiPlayerStats>(Build.Obj("PlayerStats", r, -60, -45));
		Transform st = stats.transform;
		stats.hp = Build.Text("Hp", st, 0, 6); stats.maxHp = Build.Text("MaxHp", st, 8, 6);
		stats.jp = Build.Text("Jp", st, 0, 0); stats.maxJp = Build.Text("MaxJp", st, 8, 0);
		stats.sp = Build.Text("Sp", st, 0, -6); stats.coins = Build.Text("Coins", st, 16, -6);
		stats.hpBar = Build.Obj("HpBar", st, 30, 6); stats.maxHpBar = Build.Obj("MaxHpBar", st, 30, 6);
		stats.jpBar = Build.Obj("JpBar", st, 30, 0); stats.maxJpBar = Build.Obj("MaxJpBar", st, 30, 0);
		stats.spBar = Build.Obj("SpBar", st, 30, -6); stats.maxSpBar = Build.Obj("MaxSpBar", st, 30, -6);
		stats.impulseBar = Build.Obj("ImpulseBar", st, 30, -12); stats.maxImpBar = Build.Obj("MaxImpulseBar", st, 30, -12);
		bm.statsGui = stats;

		GuiBattleText text = Build.Add<GuiBattleText>(Build.Obj("BattleText", r, 0, 45));
		text.battleText = Build.Text("Text", text.transform);
		text.battleTextBackground = Build.Render(Build.Obj("TextBackground", text.transform, 0, 0, 1));
		bm.battleTextGui = text;

		GuiDescriptionText desc = Build.Add<GuiDescriptionText>(Build.Obj("Description", r, 20, -40));
		desc.titleText = Build.Text("Title", desc.transform, 0, 4);
		desc.descText = Build.Text("Desc", desc.transform, 0, -4);
		desc.titleBackground = Build.Render(Build.Obj("TitleBackground", desc.transform, 0, 4, 1));
		desc.descBackground = Build.Render(Build.Obj("DescBackground", desc.transform, 0, -4, 1));

		GameObject rings = Build.Obj("RingManager", r);
		Build.Audio(rings);
		GuiRingManager gui = Build.Add<GuiRingManager>(rings);
		gui.yOffset = 5f;
		gui.selectSFX = Build.Clip("select"); gui.confirmSFX = Build.Clip("confirm");
		gui.cancelSFX = Build.Clip("cancel"); gui.buzzerSFX = Build.Clip("buzzer");
		gui.descriptionGui = desc;
		// Three options, the length of MainOptions.
		gui.mainRing = Ring<GuiRing>("MainRing", rings.transform, 3);
		gui.attackRing = Ring<GuiRingAttack>("AttackRing", rings.transform, 4);
		gui.itemRing = Ring<GuiRing>("ItemRing", rings.transform, 5);
		bm.guiRing = gui;
		// The manager and the ring GUI share the same two target rings.
		bm.enemyTargetRing = gui.enemyTargetRing = Target("EnemyTarget", r);
		bm.allyTargetRing = gui.allyTargetRing = Target("AllyTarget", r);
		return Build.Prefab(root);
	}

	/// <summary>
	/// Options are spaced evenly on a circle of radius 15, clockwise from the top. With 4 options
	/// they sit at (0,15), (15,0), (0,-15) and (-15,0).
	/// </summary>
	static T Ring<T>(string name, Transform parent, int options) where T : GuiRing
	{
		GameObject go = Build.Obj(name, parent);
		T ring = (T)go.AddComponent(typeof(T));
		ring.emptyMaterial = Build.Mat("Empty");
		ring.optionSprites = new Renderer[options];
		ring.selectionHighlights = new Renderer[options];
		for (int i = 0; i < options; i++)
		{
			float a = i * 2 * Mathf.PI / options;
			ring.optionSprites[i] = Build.Render(Build.Obj("Option" + i, go.transform, 15 * Mathf.Sin(a), 15 * Mathf.Cos(a)));
			// Each highlight sits on its option at z 1, one unit behind it.
			ring.selectionHighlights[i] = Build.Render(Build.Obj("Highlight" + i, go.transform, 15 * Mathf.Sin(a), 15 * Mathf.Cos(a), 1));
		}
		return ring;
	}

	static TargetRing Target(string name, Transform parent)
	{
		GameObject go = Build.Obj(name, parent);
		TargetRing t = Build.Add<TargetRing>(go);
		t.arrowRenderer = Build.Render(go);
		GameObject extra = Build.Obj("ExtraArrow");
		Build.Render(extra);
		t.extraArrows = Build.Prefab(extra);
		return t;
	}

	// ---- status ----

	public static void Status(StringBuilder s)
	{
		// Finds the first BattleManager in the scene and writes nothing outside a battle.
		BattleManager bm = Engine.AllObjects().Select(go => go.GetComponent<BattleManager>()).FirstOrDefault(b => b != null);
		if (bm == null) return;
		// Read through Build.Get; null entries are skipped.
		foreach (Actor a in (List<Actor>)Build.Get(bm, "actors"))
		{
			if (a == null) continue;
			Stats st = a.GetComponent<Stats>();
			// "(Clone)" is stripped from instantiated names. InvariantCulture keeps the number
			// format fixed.
			s.AppendFormat(CultureInfo.InvariantCulture, "battler: {0} HP {1}/{2} JP {3}/{4} SP {5}", a.name.Replace("(Clone)", ""), st.hp, st.maxHp, st.jp, st.maxJp, st.sp);
			Ally ally = st as Ally;
			if (ally != null) s.AppendFormat(" impulse {0} coins {1}", Build.Get(ally, "impulse"), Build.Get(ally, "coins"));
			// Only conditions with a positive count are listed.
			string conds = string.Join(", ", st.conditions.Where(c => c.Value > 0).Select(c => c.Key + " " + c.Value));
			if (conds.Length > 0) s.Append(" [").Append(conds).Append(']');
			if (st.AmIDead()) s.Append(" dead");
			s.Append('\n');
		}
		string ring = Ring(bm);
		if (ring != null) s.Append("ring: ").Append(ring).Append('\n');
	}

	/// <summary>Which ring or target cursor is up, and what it has selected.</summary>
	static string Ring(BattleManager bm)
	{
		GuiRingManager gui = bm.guiRing;
		int option = (int)Build.Get(gui, "currentOption");
		// The all-target menus have no single cursor, so they count as shown only while extra
		// arrows exist.
		bool extra = ((List<GameObject>)Build.Get(bm.enemyTargetRing, "instantiatedArrows")).Count > 0
			|| ((List<GameObject>)Build.Get(bm.allyTargetRing, "instantiatedArrows")).Count > 0;
		switch ((BattleEnum.Menu)Build.Get(gui, "currentMenu"))
		{
			case BattleEnum.Menu.Main:
				// A disabled first option sprite means the ring is hidden, and then nothing is
				// reported.
				return gui.mainRing.optionSprites[0].enabled ? "main > " + MainOptions[option] : null;
			case BattleEnum.Menu.Attack:
				return gui.attackRing.optionSprites[0].enabled ? "attack > " + ((string[])Build.Get(gui, "attackTitles"))[option] + " (JP " + ((int[])Build.Get(gui, "attackCosts"))[option] + ")" : null;
			case BattleEnum.Menu.Item:
				return gui.itemRing.optionSprites[0].enabled ? "item > " + ((string[])Build.Get(gui, "itemTitles"))[option] : null;
			case BattleEnum.Menu.TargetEnemy:
				// A single-target cursor counts only while its arrow renderer is enabled.
				Enemy e = bm.enemyTargetRing.arrowRenderer.enabled ? bm.ReturnEnemyByNumber(option) : null;
				return e != null ? "target enemy > " + e.name.Replace("(Clone)", "") : null;
			case BattleEnum.Menu.TargetAlly:
				Ally a = bm.allyTargetRing.arrowRenderer.enabled ? bm.ReturnAllyByNumber(option) : null;
				return a != null ? "target ally > " + a.name.Replace("(Clone)", "") : null;
			case BattleEnum.Menu.TargetAllEnemies: return extra ? "target > all enemies" : null;
			case BattleEnum.Menu.TargetAllAllies: return extra ? "target > all allies" : null;
		}
		return null;
	}
}
