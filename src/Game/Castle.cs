/*
 * Runs one side's castle: holding a button charges an order, and releasing it spawns the matching
 * unit or spell, while the castle also fires bombs at the closest valid target. ButtonPressed
 * starts a mode on press and calls TrainUnit or CastSpell on release. Update turns elapsed
 * pressTime into currentOrder and, for the computer side, picks a random mode and autoOrder and
 * releases on its own. Both spawn methods clear the mode flags and reset pressTime and
 * currentOrder, so only one mode runs at a time.
 */
using UnityEngine;

namespace Game
{
	public class Castle : Target
	{
		public bool playerControlled = false;
		public bool trainingUnits = false;
		public bool castingSpell = false;
		public Tower tower1, tower2;

		public InputButton trainButton, castButton;

		public ProgressSlider trainSlider, castSlider;
		/// <summary>
		/// Seconds the current order has been charging. The computer side starts it below zero so
		/// it waits a moment first.
		/// </summary>
		public float pressTime = 0;
		public float autoOrder;
		public int currentOrder = 0;

		public int playerNum = 1; //Left castle 1, Right castle 2

		void Start()
		{
			pressTime = 0;
			castle = this;
			health = LevelConfig.castle_health;
			maxHealth = LevelConfig.castle_health;
			attackDamage = LevelConfig.castle_attackDamage;
			attackRate = LevelConfig.castle_attackRate;
			attackDistance = LevelConfig.castle_attackDistance;
			attackBlast = LevelConfig.castle_attackBlast;
			attacksAir = true;
			attacksGround = true;

			if(!playerControlled)
				pressTime = -5;
		}

		void Update()
		{
			if(health > 0)
			{
				//Autoclick
				if(trainingUnits || castingSpell)
				{
					pressTime += deltaTime;
					// Stays false when pressTime was capped, which tells the computer side to
					// release now instead of waiting for autoOrder.
					bool canScale = false;
					if(trainingUnits)
					{
						// A lost tower lowers the cap: without tower2 the order stops at 3 and
						// without tower1 at 2. With both lost, the 2/5 cap is reached first.
						if(pressTime >= LevelConfig.training_totalTime)
							pressTime = LevelConfig.training_totalTime;
						else if(tower2.health <= 0 && pressTime >= LevelConfig.training_totalTime * 3/5f)
							pressTime = LevelConfig.training_totalTime * 3/5f;
						else if(tower1.health <= 0 && pressTime >= LevelConfig.training_totalTime * 2/5f)
							pressTime = LevelConfig.training_totalTime * 2/5f;
						else
							canScale = true;

						// Five equal steps. With training_totalTime 5, pressTime 2.3 gives order 2
						// (archer) and the full 5 gives order 5 (dragon).
						currentOrder = Mathf.FloorToInt(pressTime / (LevelConfig.training_totalTime / 5));
						if(!playerControlled)
						{
							if(autoOrder == currentOrder || !canScale)
								TrainUnit();
						}
					}
					else if(castingSpell)
					{
						// There is no else after this clamp, so the tower caps below still apply
						// to the clamped value. Spells use thirds, so orders run 1 to 3.
						if(pressTime >= LevelConfig.training_totalTime)
							pressTime = LevelConfig.training_totalTime;
						if(tower2.health <= 0 && pressTime >= LevelConfig.training_totalTime * 2/3f)
							pressTime = LevelConfig.training_totalTime * 2/3f;
						else if(tower1.health <= 0 && pressTime >= LevelConfig.training_totalTime * 1/3f)
							pressTime = LevelConfig.training_totalTime * 1/3f;
						else
							canScale = true;
						currentOrder = Mathf.FloorToInt(pressTime / (LevelConfig.training_totalTime / 3));
						if(!playerControlled)
						{
							if(autoOrder == currentOrder || !canScale)
								CastSpell();
						}
					}
				}
				else
				{
					pressTime = 0;
					currentOrder = 0;
					if(!playerControlled)
					{
						// About 90% of computer orders are units. Integer Random.Range excludes
						// its upper bound, so autoOrder is 1 to 5 for units and 1 to 3 for spells.
						if(Random.value > 0.1f)
						{
							autoOrder = Random.Range(1, 6);
							trainingUnits = true;
						}
						else
						{
							autoOrder = Random.Range(1, 4);
							castingSpell = true;
						}
						// Starting at -0.4 to -0.8 seconds makes the computer pause before
						// charging.
						pressTime = -(0.4f + Random.value * 0.4f);
					}
				}
				//Auto shooting
				if(attackCooldown > 0)
				{
					attackCooldown -= deltaTime;
				}
				else
				{
					// The cooldown is only reset after a shot, so with no valid target the search
					// repeats every frame.
					Target closestTarget = GetClosestTarget(true, true, false);
					if(closestTarget != null && attackCooldown <= 0 && ((closestTarget.flies && attacksAir) || (!closestTarget.flies && attacksGround)))
					{
						Projectile newObject = (Instantiate(LevelLogic.instance.bomb) as GameObject).GetComponent<Projectile>();
						newObject.damage = attackDamage;
						newObject.blast = attackBlast;
						newObject.parentTarget = this;
						newObject.finalTarget = closestTarget;
						newObject.unitType = UnitType.Dragon;
						attackCooldown = attackRate;
					}
				}
			}
		}

		void TrainUnit()
		{
			if(trainingUnits)
			{
				Unit newUnit = null;
				// Orders 4 and 5 need tower2 alive and order 3 needs tower1. Otherwise, or at
				// order 0, nothing spawns, but the state is still reset.
				if(currentOrder == 5 && tower2.health > 0)
					newUnit = (Instantiate(LevelLogic.instance.unitDragon) as GameObject).GetComponent<Unit>();
				else if(currentOrder == 4 && tower2.health > 0)
					newUnit = (Instantiate(LevelLogic.instance.unitMace) as GameObject).GetComponent<Unit>();
				else if(currentOrder == 3 && tower1.health > 0)
					newUnit = (Instantiate(LevelLogic.instance.unitHeal) as GameObject).GetComponent<Unit>();
				else if(currentOrder == 2)
					newUnit = (Instantiate(LevelLogic.instance.unitArcher) as GameObject).GetComponent<Unit>();
				else if(currentOrder == 1)
					newUnit = (Instantiate(LevelLogic.instance.unitSword) as GameObject).GetComponent<Unit>();

				if(newUnit != null)
				{
					newUnit.castle = this;
					newUnit.ChangePosXY(castle.transform.position);
				}
			}
			trainingUnits = false;
			castingSpell = false;
			pressTime = 0;
			currentOrder = 0;
		}

		void CastSpell()
		{
			if(castingSpell)
			{
				Spell newSpell = null;
				if(currentOrder == 3 && tower2.health > 0)
					newSpell = (Instantiate(LevelLogic.instance.spellBoost) as GameObject).GetComponent<Spell>();
				else if(currentOrder == 2 && tower1.health > 0)
					newSpell = (Instantiate(LevelLogic.instance.spellStorm) as GameObject).GetComponent<Spell>();
				else if(currentOrder == 1)
					newSpell = (Instantiate(LevelLogic.instance.spellStun) as GameObject).GetComponent<Spell>();
				
				if(newSpell != null)
				{
					newSpell.castle = this;
				}
			}
			trainingUnits = false;
			castingSpell = false;
			pressTime = 0;
			currentOrder = 0;
		}

		/// <summary>
		/// A press only starts a mode when neither mode is active. Releasing the matching button
		/// finishes it, and releasing the other button is ignored.
		/// </summary>
		public void ButtonPressed(InputButton button, bool pressed)
		{
			if(button == trainButton)
			{
				if(trainingUnits && !pressed)
					TrainUnit();
				else if(!trainingUnits && !castingSpell && pressed)
				{
					trainingUnits = true; 
					pressTime = 0;
				}
			}
			else if(button == castButton)
			{
				if(castingSpell && !pressed)
					CastSpell();
				else if(!trainingUnits && !castingSpell && pressed)
				{
					castingSpell = true; 
					pressTime = 0;
				}
			}
		}
	}
}
