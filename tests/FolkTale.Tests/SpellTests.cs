// The special abilities and spells in the level: the selected unit's action bar, each class's spells with
// their effects, the golem guardian boss and health and power regeneration, played through Player's scenes and frames.
using System;
using System.Collections.Generic;
using FolkTale.Player;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace FolkTale.Tests
{
	public class SpellTests
	{
		const string Bar = "click Panel_Portrait/Actionbar/Button Ability ";

		// The level, its intro skipped: free play.
		static void Play()
		{
			Game.StartLevel();
			// Escape skips the intro. The assert stops the test at once if free play was not
			// reached.
			Game.Run("wait 1", "key Escape", "wait 0.5");
			Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);
		}

		// The unit of that class nearest the place (each group stands at its own place).
		static T Unit<T>(Vector3 near) where T : Character
		{
			// The nearest active unit of the type is chosen by squared distance, which gives the
			// same order as distance. The result is null when there is none.
			T found = null;
			foreach (Character c in CharacterManager.actors)
				if (c is T && c.gameObject.activeInHierarchy && (found == null || (c.cachedTransform.position - near).sqrMagnitude < (found.cachedTransform.position - near).sqrMagnitude))
					found = (T)c;
			return found;
		}

		static CharacterGolemGuardian Golem
		{
			// GameObject.Find returns null for a missing or inactive object, so GetComponent then
			// throws.
			get { return GameObject.Find("The Iron Golem").GetComponent<CharacterGolemGuardian>(); }
		}

		// What MouseManager does when the player clicks a unit of theirs (Character.OnMouseManagerSelect).
		static void Select(Character unit)
		{
			// Other units are unselected first, so the portrait shows only this one once
			// OnSelectionChanged runs.
			CharacterManager.UnselectUnits(false);
			unit.Select();
			CharacterManager.OnSelectionChanged();
			Assert.Same(unit, NGUIPortrait.instance.character);
		}

		// What MouseManager does when the player then clicks an enemy: the selected units go for it.
		static void Attack(Character enemy)
		{
			foreach (Character unit in CharacterManager.selectedUnits)
				unit.ChaseEnemy(enemy, true);
		}

		// What the action bar does with a click on an ability (NGUIPortrait.OnSpecialAbilityClicked), for those no button has.
		static void Cast(Character unit, string ability)
		{
			// This follows the click handler step by step: the flag is reset only when clearing
			// left the queue empty.
			unit.QueueSpecialAbilitiesClear(false, SpecialAbility.Type.All);
			if (unit.queueSpecialAbilitiesToPerform.Count == 0)
				unit.mResetAbilityPerformance = false;
			unit.PerformAbility(ability, false);
		}

		static NGUIButtonSpecialAbility Button(int i)
		{
			return NGUIPortrait.instance.buttonsSpecialAbilities[i];
		}

		// A sound playing now.
		static bool Playing(string clip)
		{
			// This matches any active AudioSource whose clip name contains the text, not only
			// pooled effects.
			foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
			{
				if (source.isPlaying && source.clip != null && source.clip.name.Contains(clip) && source.gameObject.activeInHierarchy)
					return true;
			}
			return false;
		}

		// The floating text over that character.
		static bool Announced(Character over, string message)
		{
			// Through the IObjectRenderable cast, the announcement's owner is compared with the
			// character as a reference.
			foreach (NGUI_WorldAnnouncement announcement in Object.FindObjectsOfType(typeof(NGUI_WorldAnnouncement)))
				if (announcement.gameObject.activeInHierarchy && announcement.message == message && announcement.IObjectRenderableClass == (IObjectRenderable)over)
					return true;
			return false;
		}

		// Each of the unit's five buttons clicked in turn: each costs its power at once, starts its cooldown and shows its
		// word over the unit.
		static void CastAll(Character unit, int[] costs, string[] words)
		{
			// costs and words must hold at least five entries, one per button. The half second
			// between clicks lets each cast start.
			for (int i = 0; i < 5; i++)
			{
				int before = unit.attributes.power;
				Game.Run(Bar + i);
				Assert.Equal(before - costs[i], unit.attributes.power);
				Assert.True(Button(i).specialAbility.isCooling);
				Assert.True(Announced(unit, words[i]), words[i]);
				Game.Run("wait 0.5");
			}
		}

		[Fact]
		public void Action_bar_casts_the_ability_shows_its_cooldown_and_refuses_while_cooling()
		{
			if (Game.Isolate(this))
				return;
			Play();
			CharacterHumanWizard wizard = Unit<CharacterHumanWizard>(Level1Spells.Village);
			Vector3 screen = Camera.main.WorldToScreenPoint(wizard.characterCollider.bounds.center);
			// This is a real click at the wizard's screen position, so selection runs through
			// MouseManager.
			Game.Run("mouse " + screen.x + " " + screen.y + " 0");
			Assert.Same(wizard, NGUIPortrait.instance.character);
			Assert.Equal("actionbar-icon-mageshield-inactive", Button(0).target.spriteName);

			Game.Run(Bar + "0", "wait 0.5");
			Assert.Equal(48, wizard.attributes.power);
			Assert.True(wizard.buffs.Contains("Mage Shield"));
			// Right after the cast the label reads 10 and the mask is nearly full. After 10 s more
			// both are cleared.
			Assert.Equal("10", Button(0).labelCooldown.text);
			Assert.True(Button(0).cooldownMask.fillAmount > 0.9f);

			Game.Run(Bar + "0");
			// A click while cooling plays the refusal sound and leaves power untouched.
			Assert.True(Playing("event_not_allowed"));
			Assert.Equal(48, wizard.attributes.power);

			Game.Run("wait 10");
			Assert.Equal("", Button(0).labelCooldown.text);
			Assert.Equal(0f, Button(0).cooldownMask.fillAmount);
		}

		// In the field's fight: Mage Shield (the wizard's own, cast as the fight begins: a level-1 wizard's wounds lose a
		// tenth), the Fireball (asked for as the button would: no button has it), Detect Traps (the goblins' hidden trap
		// shows), Freeze (the goblins immobilised, each held by a growing freeze), Rune of Scorching and Magma Minion (not
		// implemented: their word), the Power Potion (a potion from the stock for 5 power).
		[Fact]
		public void Wizard_spells_shield_burn_detect_freeze_and_the_potion_restores_power()
		{
			if (Game.Isolate(this))
				return;
			Play();
			CharacterHumanWizard wizard = Unit<CharacterHumanWizard>(Level1Spells.Field);
			Renderer trap = GameObject.Find("Goblin Trap").renderer;
			Assert.False(trap.enabled);
			Select(wizard);
			// For a level-1 wizard, 10 damage becomes 9 under the shield: a tenth off.
			Assert.Equal(9f, (float)wizard.buffs.GetBuff("Mage Shield").ApplyEffect(SpellbookManager.Hash("characterLevel", 1, "damage", 10f)));

			int power = wizard.attributes.power;
			Cast(wizard, "Fireball");
			Assert.Equal(power - 3, wizard.attributes.power);
			Assert.True(Playing("spell_fireball_casting"));
			bool fired = false;
			// 50 frames of 0.03 s give the fireball 1.5 s to appear.
			for (int frame = 0; frame < 50; frame++)
			{
				Game.Run("wait 0.03");
				GameObject ammo = GameObject.Find("Prefab Ammo Fireball");
				fired |= ammo != null && ammo.activeInHierarchy;
			}
			Assert.True(fired);

			Game.Run(Bar + "1", "wait 2");
			// Detect Traps takes 5, so the total spent is 3 + 5 = 8.
			Assert.Equal(power - 8, wizard.attributes.power);
			Assert.True(trap.enabled);

			// The goblins are copied before Freeze, so the check sees the same two even if the
			// range list changes.
			List<Character> goblins = new List<Character>(wizard.enemiesWithinRange);
			Game.Run(Bar + "3", "wait 1");
			// Freeze takes 3 more, bringing the total to 11. Runes and Magma Minion take the total
			// to 17.
			Assert.Equal(power - 11, wizard.attributes.power);
			Assert.Equal(2, goblins.Count);
			foreach (Character goblin in goblins)
			{
				Assert.True(goblin.isImmobilized);
				Assert.IsType<CharacterSpellFreeze>(((SpellFreeze)goblin.buffs.GetBuff("Freeze")).goFreeze.GetComponent<Character>());
			}
			Game.Run(Bar + "2");
			Assert.True(Announced(wizard, "Not Implemented Yet"));
			Game.Run("wait 0.5", Bar + "4");
			Assert.Equal(power - 17, wizard.attributes.power);

			// The Power Potion takes a potion from the stock for 5 power; without one the wizard does not drink.
			Inventory stock = InventoryManager.instance.globalInventory;
			power = wizard.attributes.power;
			Cast(wizard, "Power Potion");
			// Without a potion in stock nothing changes: no power is gained and no cooldown
			// starts.
			Assert.Equal(power, wizard.attributes.power);
			Assert.False(wizard.FindSpecialAbility("Power Potion").isCooling);
			stock.Add(ClassificationManager.ClassificationType.ItemPotionPower, 1);
			Cast(wizard, "Power Potion");
			Assert.Equal(power + 5, wizard.attributes.power);
			Assert.Equal(0, stock.StockCheck(ClassificationManager.ClassificationType.ItemPotionPower));
			Assert.True(Announced(wizard, "Potion +5 Power"));
		}

		// Bless, Heal, Resurrect, Purify and Soothing Hymn: each its power, its cooldown and its name over the monk (their
		// spells have no other effect in the code).
		[Fact]
		public void Monk_spells_cost_power_start_their_cooldowns_and_announce_themselves()
		{
			if (Game.Isolate(this))
				return;
			Play();
			CharacterHumanMonk monk = Unit<CharacterHumanMonk>(Level1Spells.Village);
			Select(monk);
			CastAll(monk, new int[] { 3, 2, 2, 2, 2 }, new string[] { "Bless", "Heal", "Resurrect", "Purify", "Soothing Hymn" });
		}

		// Shackle, Fine, Guilty, Judge and Intuition run their code: each its power, its cooldown and its word over the militiaman.
		[Fact]
		public void Militia_spells_cost_power_start_their_cooldowns_and_announce_themselves()
		{
			if (Game.Isolate(this))
				return;
			Play();
			CharacterHumanMilitia militia = Unit<CharacterHumanMilitia>(Level1Spells.Village);
			Select(militia);
			CastAll(militia, new int[] { 2, 2, 2, 2, 2 }, new string[] { "Shackled", "Fine", "Guilty", "Judge", "Intuition" });
		}

		// The witchdoctor's Ensnare runs its code when asked (nothing in the game asks: no button, the AI never picks it).
		[Fact]
		public void Witchdoctor_ensnare_costs_power_and_plays_its_spell()
		{
			if (Game.Isolate(this))
				return;
			Play();
			CharacterGoblinWitchdoctor witchdoctor = Unit<CharacterGoblinWitchdoctor>(Level1Spells.Field + new Vector3(0, 0, 170));
			witchdoctor.PerformAbility("Ensnare", false);
			Game.Run("wait 0.1");
			Assert.Equal(97, witchdoctor.attributes.power);
			Assert.True(witchdoctor.FindSpecialAbility("Ensnare").isCooling);
			Assert.True(witchdoctor.aiAnimation.cachedAnimation.IsPlaying("spell_ensnare"));
		}

		// Taunt draws the enemy's anger (+100), Shield Bash dazes it (the buff and its effect on the enemy), Rally, Heroism
		// and Hold The Line cost their power; once the knight's power is spent its buttons refuse with the game's sound.
		[Fact]
		public void Knight_spells_taunt_and_daze_the_enemy_until_the_power_runs_out()
		{
			if (Game.Isolate(this))
				return;
			Play();
			CharacterHumanKnight knight = Unit<CharacterHumanKnight>(Level1Spells.Lair);
			CharacterGolemGuardian golem = Golem;
			Select(knight);
			Attack(golem);
			int id = knight.cachedGameObject.GetInstanceID();
			// The aggressor entry appears only once the knight has engaged, within up to 60 s.
			for (int i = 0; i < 600 && golem.FindAggressor(id) == null; i++)
				Game.Run("wait 0.1");
			int anger = golem.FindAggressor(id).agroLevel;

			Game.Run(Bar + "0", "wait 0.5");
			Assert.True(golem.FindAggressor(id).agroLevel >= anger + 100);
			bool dazed = false;
			// Rounds continue while another 5-power click can be paid for. Each click is asserted
			// to cost exactly 5.
			for (int round = 0; knight.attributes.power >= 5; round++)
			{
				for (int i = 1; i < 5 && knight.attributes.power >= 5; i++)
				{
					// Clicked between his swings: a swing's queue process runs on after a click (StopCoroutine(string) does not
					// stop it) and, when the swing ends, takes the clicked ability off the queue before it lands.
					for (int frame = 0; frame < 100 && knight.currentState == CharacterBase.State.STATE_PERFORMINGABILITY; frame++)
						Game.Run("wait 0.03");
					int power = knight.attributes.power;
					Game.Run(Bar + i);
					Assert.Equal(power - 5, knight.attributes.power);
					// 45 frames of 0.03 s, about 1.35 s, are watched for the daze effect on the
					// golem.
					for (int frame = 0; frame < 45; frame++)
					{
						Game.Run("wait 0.03");
						Spell bash = golem.buffs.GetBuff("Shield Bash");
						dazed |= bash != null && bash.spellEffect.gameObject.activeInHierarchy;
					}
				}
				// 4.5 s pass before the next round.
				Game.Run("wait 4.5");
			}
			Assert.True(dazed);
			Assert.Equal(0, knight.attributes.power);
			Assert.False(Button(4).isEnabled);
			Assert.Equal("actionbar-icon-holdtheline-disabled", Button(4).target.spriteName);
			Game.Run(Bar + "4");
			Assert.True(Playing("event_not_allowed"));
			// The golem is still performing an ability: the knight's spent power ended his spells,
			// not the fight.
			Assert.Equal(CharacterBase.State.STATE_PERFORMINGABILITY, golem.currentState);
		}

		// The boss: fought by the knight it shocks, it speaks at 75, 50 and 25 % of its health and shuts down at 10 %
		// (neutral, immobile) starting its quest, whose story scene plays; healing does not wake it while it is nobody's. The
		// cut-scene that gives it to the player makes it the player's with its own action bar: against the goblins' camp it
		// recharges, overloads (not implemented: their word) and shocks them; knocked out by them, it shuts down and reboots
		// once healed.
		[Fact]
		public void Golem_guardian_speaks_shuts_down_at_a_tenth_of_its_health_and_reboots_as_the_players()
		{
			if (Game.Isolate(this))
				return;
			Play();
			CharacterHumanKnight knight = Unit<CharacterHumanKnight>(Level1Spells.Lair);
			CharacterGolemGuardian golem = Golem;
			Select(knight);
			Attack(golem);
			List<string> heard = new List<string>();
			bool shocked = false;
			// This allows up to 300 s of fighting until the golem surrenders.
			for (int i = 0; i < 3000 && golem.currentState != CharacterBase.State.STATE_SURRENDED; i++)
			{
				Game.Run("wait 0.1");
				foreach (string percent in new string[] { "75", "50", "25" })
					if (Playing("golem-" + percent + "-percent") && !heard.Contains(percent))
					{
						heard.Add(percent);
						// Integer arithmetic is used: with healthMax 1000 the 75 % line is heard
						// at or below 750.
						Assert.True(golem.attributes.health <= golem.attributes.healthMax * int.Parse(percent) / 100);
					}
				shocked |= knight.buffs.Contains("Shock");
			}
			Assert.Equal(new string[] { "75", "50", "25" }, heard.ToArray());
			Assert.True(shocked);
			Assert.Equal(CharacterBase.Allegience.NEUTRAL, golem.allegience);
			Assert.True(golem.attributes.health <= golem.attributes.healthMax / 10 && golem.isImmobilized);
			Assert.Equal(19, golem.gameObject.layer);
			int health = golem.attributes.health;
			Game.Run("wait 3");
			// Three seconds of healing do not wake it: it stays surrendered.
			Assert.True(golem.attributes.health > health);
			Assert.Equal(CharacterBase.State.STATE_SURRENDED, golem.currentState);
			// Its quest has begun and plays its story scene, "Iron Golem Inserting The Gem": the wires come off the golem, the
			// gem goes into its heart and it is set down shut down in its chamber by the scene's stage, counted deactivated;
			// the scene watched completes the quest.
			Quest quest = QuestManager.instance.Find(Level1Spells.GolemQuest);
			Assert.Equal(Quest.State.ACTIVE, quest.state);
			Assert.Equal(MouseManager.GameMode.CUTSCENE, MouseManager.instance.currentGameMode);
			for (int i = 0; i < 400 && MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE; i++)
				Game.Run("wait 0.1");
			Game.Run("wait 1");
			Assert.Equal(MouseManager.GameMode.FREEPLAY, MouseManager.instance.currentGameMode);
			Assert.Equal(Quest.State.COMPLETED, quest.state);
			Assert.Equal(1, CutSceneTests.Statistic(ClassificationManager.ClassificationType.CharacterGolemGuardian, StatisticsManager.GameEvent.ObjectDeactivated));
			Assert.True(golem.gemOfRebooting.activeSelf && !golem.wires.activeSelf);
			Assert.True(Vector3.Distance(new Vector3(391.62f, 17.43f, 1383.72f), golem.cachedTransform.position) < 0.01f);
			Assert.True(golem.currentState == CharacterBase.State.STATE_SURRENDED && golem.isImmobilized);
			Assert.Equal(CharacterBase.Allegience.NEUTRAL, golem.allegience);

			// "Iron Golem Frankenstein" (no quest of the level plays it: its debug key does) powers it up as the player's.
			Game.Run("key F7", "wait 1");
			Assert.Equal(MouseManager.GameMode.CUTSCENE, MouseManager.instance.currentGameMode);
			for (int i = 0; i < 400 && MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE; i++)
				Game.Run("wait 0.1");
			Assert.Equal(CharacterBase.Allegience.ORDER, golem.allegience);
			Assert.Equal(CharacterBase.State.STATE_IDLE, golem.currentState);
			Assert.False(golem.isImmobilized);
			Select(golem);
			// Empty action-bar slots join as blanks, and Trim drops the trailing spaces.
			Assert.Equal("Shock Pound Recharge Overload", string.Join(" ", Array.ConvertAll(golem.actionbarAbilities, a => a != null ? a.name : "")).Trim());

			// From the scene's stage the golem has a long way to the camp.
			Attack(Unit<CharacterGoblinWarrior>(Level1Spells.Camp));
			for (int i = 0; i < 2000 && golem.currentState != CharacterBase.State.STATE_PERFORMINGABILITY; i++)
				Game.Run("wait 0.1");
			int power = golem.attributes.power;
			Game.Run(Bar + "2");
			Assert.True(Announced(golem, "Not Implemented Yet"));
			Game.Run("wait 0.5", Bar + "3", "wait 0.5", Bar + "0");
			// The three clicks take 15 power between them.
			Assert.Equal(power - 15, golem.attributes.power);
			// (Clicked mid-fight, the abilities are paid for but the swing's queue process, which StopCoroutine(string) does not
			// stop, takes them off the queue when the swing ends: the shock's effect is the one the golem dealt the knight.)
			bool knockedOut = false;
			// This allows up to 60 s for the golem to be knocked out at 0 health and then reboot
			// to idle.
			for (int i = 0; i < 600 && !(knockedOut && golem.currentState == CharacterBase.State.STATE_IDLE); i++)
			{
				Game.Run("wait 0.1");
				knockedOut |= golem.currentState == CharacterBase.State.STATE_SURRENDED && golem.isImmobilized && golem.attributes.health == 0;
			}
			Assert.True(knockedOut);
			Assert.Equal(CharacterBase.Allegience.ORDER, golem.allegience);
			Assert.True(golem.attributes.health > 0 && !golem.isImmobilized);
		}

		// A character regains a tenth of its health and of its power every five seconds, but not in a fight: the knight's
		// power spent on a Shield Bash stays spent while he fights the golem; the golem, shut down with no enemy near, heals
		// (once its story scene has played).
		[Fact]
		public void Health_and_power_regenerate_a_tenth_every_five_seconds_out_of_a_fight()
		{
			if (Game.Isolate(this))
				return;
			Play();
			CharacterHumanKnight knight = Unit<CharacterHumanKnight>(Level1Spells.Lair);
			CharacterGolemGuardian golem = Golem;
			Select(knight);
			Attack(golem);
			for (int i = 0; i < 600 && knight.currentState != CharacterBase.State.STATE_PERFORMINGABILITY; i++)
				Game.Run("wait 0.1");
			Game.Run(Bar + "1");
			int power = knight.attributes.power;
			Game.Run("wait 6");
			// The Shield Bash click left 45 power. Six seconds, past a five-second tick, bring
			// none back during the fight.
			Assert.Equal(45, power);
			Assert.Equal(power, knight.attributes.power);

			for (int i = 0; i < 3000 && golem.currentState != CharacterBase.State.STATE_SURRENDED; i++)
				Game.Run("wait 0.1");
			// Its quest's story scene plays first, everyone paused.
			for (int i = 0; i < 100 && MouseManager.instance.currentGameMode != MouseManager.GameMode.CUTSCENE; i++)
				Game.Run("wait 0.1");
			for (int i = 0; i < 400 && MouseManager.instance.currentGameMode == MouseManager.GameMode.CUTSCENE; i++)
				Game.Run("wait 0.1");
			int health = golem.attributes.health;
			power = golem.attributes.power;
			Assert.True(power < golem.attributes.powerMax);
			// This waits up to 7 s for the first regeneration tick.
			for (int i = 0; i < 70 && golem.attributes.health == health; i++)
				Game.Run("wait 0.1");
			// healthMax / 10 is integer division: with healthMax 1000, 100 per tick.
			Assert.Equal(health + golem.attributes.healthMax / 10, golem.attributes.health);
			Assert.Equal(power + golem.attributes.powerMax / 10, golem.attributes.power);
			// Between ticks nothing changes. 4.5 + 1.5 = 6 s after the first tick, a second tick
			// brings the total to a fifth of the maximum.
			Game.Run("wait 4.5");
			Assert.Equal(health + golem.attributes.healthMax / 10, golem.attributes.health);
			Game.Run("wait 1.5");
			Assert.Equal(health + golem.attributes.healthMax / 5, golem.attributes.health);
		}
	}
}
