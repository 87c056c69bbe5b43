/*
 * Drives the Level scene through its buttons and frames and checks the game rules by their
 * numbers. Hold time and standing towers set the order that a release produces, and spells stun or
 * drain units. Boost and stun scale movement, and targets are picked by range and by air or
 * ground. Units are brought in with Spawn and read back through Play.All and named objects. Level
 * puts castle 2 under player control so that only the test's presses act, and the computer test
 * builds the scene without that step.
 */
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>The Level scene as the start builds it; the right castle is left idle unless a test wants the computer.</summary>
	public class LevelTests {
		static Castle Castle(int n) { return Play.Find<Castle>("Castle" + n); }

		static void Level() {
			Play.Scene("Level");
			// This is set before the first frame, so castle 2 never picks orders by itself.
			Castle(2).playerControlled = true;
			Play.Frame();
		}

		/// <summary>
		/// Buttons get the pointer messages directly by name, with no input handling in between.
		/// </summary>
		static void Press(string button, bool down) { GameObject.Find(button).SendMessage(down ? "OnPointerDown" : "OnPointerUp"); }

		static void Hold(string button, float seconds) {
			Press(button, true);
			Play.Wait(seconds);
			Press(button, false);
		}

		/// <summary>As Castle.TrainUnit joins a new unit to its castle.</summary>
		static Unit Spawn(GameObject prefab, Castle castle, float x) {
			// A spawned unit gets only its castle and y 1.5, and it acts by itself from the next
			// frame.
			Unit unit = ((GameObject)Object.Instantiate(prefab)).GetComponent<Unit>();
			unit.castle = castle;
			unit.ChangePosXY(x, 1.5f);
			return unit;
		}

		static LevelLogic Logic { get { return LevelLogic.instance; } }

		/// <summary>Holds the cast button, brings an enemy and a friend on just before the release, then casts.</summary>
		static (Unit enemy, Unit friend) CastOn(float seconds, GameObject enemyPrefab) {
			// The units appear just before the release, so both are present when the spell lands.
			Press("CastButton1", true);
			Play.Wait(seconds);
			Unit enemy = Spawn(enemyPrefab, Castle(2), 9);
			Unit friend = Spawn(Logic.unitSword, Castle(1), 3);
			Play.Frame();
			Press("CastButton1", false);
			Play.Frame();
			return (enemy, friend);
		}

		/// <summary>
		/// Shots are told apart by their shooter through parentTarget.
		/// </summary>
		static IEnumerable<Projectile> ShotsOf(Target shooter) { return Play.All<Projectile>().Where(p => p.parentTarget == shooter); }

		[Fact]
		public void HoldingTheTrainButtonTrainsTheUnitOfThatOrder() {
			Level();
			Hold("TrainButton1", 3.5f);
			Play.Wait(1);
			// A 3.5 s hold gives order 1, an archer, which stands near x 1.3 after walking for 1
			// s.
			Unit unit = Assert.Single(Play.All<Unit>());
			Assert.Equal(UnitType.Archer, unit.unitType);
			Assert.Same(Castle(1), unit.castle);
			Assert.InRange(unit.transform.position.x, 1.2f, 1.4f);
		}

		[Theory]
		[InlineData("TrainButton1", false, false, 8.5f, 2, UnitType.Archer)]
		[InlineData("TrainButton1", true, false, 8.5f, 3, UnitType.Heal)]
		[InlineData("TrainButton1", true, true, 8.5f, 5, UnitType.Dragon)]
		[InlineData("TrainButton1", true, true, 1, 0, null)]
		[InlineData("CastButton1", false, false, 8.5f, 1, null)]
		[InlineData("CastButton1", true, false, 8.5f, 2, null)]
		[InlineData("CastButton1", true, true, 8.5f, 3, null)]
		public void TowersCapTheOrderAndAnEarlyReleaseGivesNone(string button, bool tower1Up, bool tower2Up, float seconds, int order, UnitType? trained) {
			// With no towers, 8.5 s caps the train order at 2 and the cast order at 1. Tower 1
			// lifts these to 3 and 2, and both towers lift them to 5 and 3. A 1 s hold leaves
			// order 0 and trains nothing, and casting never adds a unit.
			Level();
			Castle(1).tower1.health = tower1Up ? 40 : 0;
			Castle(1).tower2.health = tower2Up ? 40 : 0;
			Press(button, true);
			Play.Wait(seconds);
			Assert.Equal(order, Castle(1).currentOrder);
			Press(button, false);
			Play.Frame();
			Assert.Equal(trained, Play.All<Unit>().Select(u => (UnitType?)u.unitType).SingleOrDefault());
		}

		[Fact]
		public void ASecondButtonIsIgnoredWhileTheFirstIsHeld() {
			Level();
			Press("TrainButton1", true);
			Play.Wait(1.7f);
			// A cast press and release made while train is held changes nothing for castle 1.
			Hold("CastButton1", 3);
			Assert.True(Castle(1).trainingUnits);
			Assert.False(Castle(1).castingSpell);
			Press("TrainButton1", false);
			// No frame runs after the release, so the archer must appear inside OnPointerUp.
			Assert.Equal(UnitType.Archer, Assert.Single(Play.All<Unit>()).unitType);
		}

		[Fact]
		public void HoldingTheCastButtonCastsOnTheUnits() {
			Level();
			(Unit enemy, Unit friend) = CastOn(3, Logic.unitSword);
			// A 3 s cast stuns the enemy for about 3 s, shown as one Stun(Clone) child, and leaves
			// the friend alone.
			Assert.InRange(enemy.stun, 2.9f, 3);
			Assert.Equal(0, friend.stun);
			Assert.Equal("Stun(Clone)", enemy.transform.children().Single());
		}

		[Fact]
		public void StormTakesAShareOfHealthAndBoostAndStunScaleTheTimeStep() {
			Level();
			Castle(1).tower1.health = Castle(1).tower2.health = 40;
			(Unit enemy, Unit friend) = CastOn(6, Logic.unitMace);
			// With both towers up, a 6 s cast leaves the mace at 10.5. The friendly sword keeps
			// its full 5.
			Assert.Equal(10.5f, enemy.health, 3);
			Assert.Equal(5, friend.health);

			Unit plain = Spawn(Logic.unitSword, Castle(1), 2), boosted = Spawn(Logic.unitSword, Castle(1), 2), stunned = Spawn(Logic.unitSword, Castle(1), 2);
			Play.Frame();
			// All three units start at x 2 on the same frame, so plain's start is the reference
			// for all of them.
			boosted.boost = stunned.stun = 5;
			float x = plain.transform.position.x;
			Play.Wait(1);
			// In 1 s the plain unit walks 0.3, the boosted one 0.6 and the stunned one 0.12, which
			// is 0.4 of the plain step. Boost falls by 1 per second.
			Assert.Equal(0.3f, plain.transform.position.x - x, 2);
			Assert.Equal(0.6f, boosted.transform.position.x - x, 2);
			Assert.Equal(0.12f, stunned.transform.position.x - x, 2);
			Assert.Equal(4, boosted.boost, 2);
		}

		[Fact]
		public void TheComputerCastlePicksAndReleasesItsOwnOrders() {
			Play.Scene("Level", 7);
			Play.Wait(20);
			// With seed 7, castle 2 sends a unit past x 11.8 within 20 s, while castle 1, never
			// pressed, has no units.
			Assert.Contains(Play.All<Unit>(), u => u.castle == Castle(2) && u.transform.position.x < 11.8f);
			Assert.DoesNotContain(Play.All<Unit>(), u => u.castle == Castle(1));
		}

		[Fact]
		public void UnitsStandOnTheGroundFightHealAndDie() {
			Level();
			Unit archer = Spawn(Logic.unitArcher, Castle(1), 4);
			Unit healer = Spawn(Logic.unitHeal, Castle(1), 3.5f);
			Unit sword = Spawn(Logic.unitSword, Castle(2), 4.8f);
			HashSet<string> seen = new HashSet<string>();
			bool healed = false;
			float lastHealth = 3;
			// The loop runs up to 2400 frames, which is 40 s, and stops once the sword is
			// destroyed; Unity's equality makes a destroyed object compare equal to null.
			for (int i = 0; i < 60 * 40 && sword != null; i++) {
				Play.Frame();
				// Every name seen in every frame is collected, so short-lived effects count too.
				foreach (Transform t in Play.All<Transform>()) seen.Add(t.gameObject.name);
				if (archer != null) {
					// Any rise above the archer's health in the previous frame, starting from 3,
					// counts as a heal.
					healed |= archer.health > lastHealth;
					lastHealth = archer.health;
				}
			}
			Assert.True(sword == null);
			Assert.DoesNotContain(Logic.targets, t => t.castle == Castle(2) && t.isUnit);
			Assert.Subset(seen, new HashSet<string> { "Arrow(Clone)", "Melee(Clone)", "LifeForce(Clone)", "Dead(Clone)" });
			Assert.True(healed);
			Assert.InRange(healer.transform.position.y, 1.25f, 1.55f);
			Play.Wait(10);
			// After 10 s more, the archer is back to its full 3.
			Assert.Equal(3, archer.health);
		}

		[Fact]
		public void AHealerWithNoOneToHealKeepsBehindTheFrontAndWaitsAlone() {
			Level();
			Unit healer = Spawn(Logic.unitHeal, Castle(1), 3);
			Play.Wait(2);
			Assert.Equal(3, healer.transform.position.x, 2);
			Spawn(Logic.unitSword, Castle(1), 3.1f);
			Play.Wait(0.5f);
			// A lone healer holds at x 3 and steps back behind a friend that arrives at 3.1.
			Assert.True(healer.transform.position.x < 3);
		}

		[Fact]
		public void CastleBombsAndTowersAreRebuiltRegenerateShootAndFall() {
			Level();
			Unit enemy = Spawn(Logic.unitMace, Castle(2), 2.2f);
			Play.Wait(0.1f);
			// A mace at 2.2 draws exactly one bomb from castle 1 within 0.1 s.
			Assert.Single(ShotsOf(Castle(1)), p => p.name == "Bomb(Clone)");
			Play.Wait(0.5f);
			Assert.True(enemy.health < 15);
			Object.Destroy(enemy.gameObject);

			Tower tower = Castle(1).tower1;
			Assert.Equal(0, tower.health);
			Unit walker = Spawn(Logic.unitSword, Castle(1), 2.6f);
			Play.Wait(0.5f);
			// Tower 1 starts at 0 health, and a friendly unit at 2.6 rebuilds it to between 8 and
			// 9 within 0.5 s.
			Assert.InRange(tower.health, 8, 9);
			Object.Destroy(walker.gameObject);
			float health = tower.health;
			Play.Wait(1);
			// Left alone, it regains 0.4 health per second.
			Assert.Equal(health + 0.4f, tower.health, 2);
			Spawn(Logic.unitSword, Castle(2), 3.5f);
			Play.Wait(0.1f);
			Assert.Single(ShotsOf(tower), p => p.name == "Arrow(Clone)");
			tower.TakeDamage(40);
			Assert.Equal(1, Play.Count("TowerDestroy(Clone)"));
		}

		[Fact]
		public void HealthBarsShowDamageFollowAndHideWhileSlidersShowTheHold() {
			Level();
			Unit unit = Spawn(Logic.unitSword, Castle(1), 1.5f);
			Play.Frame();
			unit.TakeDamage(1);
			Play.Wait(1);
			GameObject bar = GameObject.Find("HealthBar(Clone)");
			// One damage to a 5-health sword leaves 0.8. The bar follows the unit's x at 0.5 above
			// it.
			Assert.Equal(0.8f, bar.GetComponentInChildren<Base.BaseFillBar>().percent);
			Assert.Equal(unit.transform.position.x, bar.transform.position.x, 3);
			Assert.Equal(unit.transform.position.y + 0.5f, bar.transform.position.y, 3);
			unit.TakeDamage(-1);
			// Healing back to full removes the bar at once, before any frame runs.
			Assert.Null(GameObject.Find("HealthBar(Clone)"));

			Press("TrainButton1", true);
			Play.Wait(2);
			// After 2 s the train slider reads 0.25, and the cast slider stays at 0.
			Assert.Equal(0.25f, Play.Find<UnityEngine.UI.Slider>("TrainSlider1").value, 2);
			Assert.Equal(0, Play.Find<UnityEngine.UI.Slider>("CastSlider1").value);
		}

		[Fact]
		public void PauseFreezesTheGameTime() {
			Level();
			Unit unit = Spawn(Logic.unitSword, Castle(1), 3);
			Press("TrainButton1", true);
			Play.Wait(1);
			float x = unit.transform.position.x;
			StateManager.instance.Pause(true);
			Play.Wait(2);
			// While paused, the hold time stays at 1 s and the unit stays still; both resume after
			// the unpause.
			Assert.Equal(1, Castle(1).pressTime, 2);
			Assert.Equal(x, unit.transform.position.x);
			StateManager.instance.Pause(false);
			Play.Wait(1);
			Assert.Equal(2, Castle(1).pressTime, 2);
			Assert.True(unit.transform.position.x > x);
		}

		[Theory]
		[InlineData("Splash")]
		[InlineData("MainMenu")]
		[InlineData("Score")]
		public void MenuScenesSetTheirInstance(string scene) {
			Play.Scene(scene);
			Base.BaseGameLogic logic = Play.All<Base.BaseGameLogic>().Single();
			// Reflection reads the static field named instance on the concrete logic type, which
			// must hold the scene's single BaseGameLogic.
			object instance = logic.GetType().GetField("instance").GetValue(null);
			Assert.Same(logic, instance);
		}

		[Fact]
		public void TargetsAreChosenWithinRangeAndByAirOrGround() {
			Level();
			// Paused units cannot walk, so each one stays exactly at its tested x, while shots are
			// still fired.
			StateManager.instance.Pause(true);
			Spawn(Logic.unitSword, Castle(2), 2.5f);
			Play.Wait(0.1f);
			// The castle's reach ends between 2.4 and 2.5.
			Assert.Empty(ShotsOf(Castle(1)));
			Unit near = Spawn(Logic.unitSword, Castle(2), 2.4f);
			Play.Wait(0.1f);
			Assert.Same(near, Assert.Single(ShotsOf(Castle(1))).finalTarget);

			Unit sword = Spawn(Logic.unitSword, Castle(1), 6);
			Unit archer = Spawn(Logic.unitArcher, Castle(1), 5.5f);
			Unit dragon = Spawn(Logic.unitDragon, Castle(2), 6.05f);
			Play.Wait(0.1f);
			Assert.Empty(ShotsOf(sword));
			// The sword beside the dragon does not attack it, but the archer shoots it.
			Assert.Same(dragon, Assert.Single(ShotsOf(archer)).finalTarget);
		}

		[Fact]
		public void ABlastHitsOnlyTheTargetsOfTheHitSideNearTheHit() {
			Level();
			Unit hit = Spawn(Logic.unitSword, Castle(2), 5), near = Spawn(Logic.unitSword, Castle(2), 5.4f);
			Unit far = Spawn(Logic.unitSword, Castle(2), 5.6f), friend = Spawn(Logic.unitSword, Castle(1), 4.7f);
			Play.Frame();
			// Its speed of 1000 lets it arrive in one frame.
			Projectile bomb = ((GameObject)Object.Instantiate(Logic.bomb)).GetComponent<Projectile>();
			bomb.damage = 2;
			bomb.blast = 0.5f;
			bomb.parentTarget = Castle(1);
			bomb.finalTarget = hit;
			bomb.speed = 1000;
			Play.Frame();
			// Damage 2 with blast 0.5 at x 5 hits the unit at 5.4, which is 0.4 away. It spares
			// the unit at 5.6 and the friend at 4.7, which belongs to the other side.
			Assert.Equal(new[] { 3f, 3f, 5f, 5f }, new[] { hit.health, near.health, far.health, friend.health });
		}
	}

	static class TransformNames {
		public static IEnumerable<string> children(this Transform t) {
			// Names of the scene objects whose parent is t.
			return Object.FindObjectsOfType<Transform>().Where(c => c.parent == t).Select(c => c.gameObject.name);
		}
	}
}
