/*
 * Maps each scene name to a builder that creates that scene's objects, prefabs and links between
 * them. Make creates each object inactive and records it in made, and Wake later activates the
 * recorded objects in order and empties the list, so every builder call must be followed by Wake.
 * Build resets the engine, registers every builder with SceneManager, each wrapped with a Wake so
 * that a later LoadScene builds and wakes it the same way, and then runs the requested builder.
 * Prefab templates come from GameObject.CreatePrefab or new GameObject instead of Make, so Wake
 * never activates them. Level objects use world units, and objects made with rect use screen
 * pixels of the 1280 by 720 camera.
 */
using System;
using System.Collections.Generic;
using Base;
using Demo;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example {
	/// <summary>
	/// The engine's part of each scene: builds its objects in code from the real classes, with blank
	/// placeholder sprites, then wakes them all in the order they were made, as a scene load does.
	/// </summary>
	public static class Scenes {
		/// <summary>
		/// Objects made since the last Wake, in creation order; Make appends and Wake empties the
		/// list.
		/// </summary>
		static readonly List<GameObject> made = new List<GameObject>();
		/// <summary>
		/// The keys are the only names that Build and SceneManager.LoadScene accept.
		/// </summary>
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> {
			{ "Level", Level }, { "Splash", () => Make("SplashLogic").AddComponent<SplashLogic>() },
			{ "MainMenu", () => Make("MainMenuLogic").AddComponent<MainMenuLogic>() },
			{ "Score", () => Make("ScoreLogic").AddComponent<ScoreLogic>() },
			{ "DemoMenu", () => Make("DemoMenu").AddComponent<DemoMenuLogic>() },
			{ "DemoMisc", DemoMisc }, { "DemoTransition", DemoTransition }, { "DemoTransitionUI", DemoTransitionUI },
			{ "DemoTravel", DemoTravel }, { "DemoPlatformer", DemoPlatformer }, { "DemoTopDown", DemoTopDown },
			{ "DemoButtonGrid", DemoButtonGrid }, { "DemoEffects", DemoEffects },
		};

		/// <summary>Clears the engine and builds the named scene; false when there is none.</summary>
		public static bool Build(string name) {
			// An unknown name returns before Reset, so the running scene is left as it was.
			if (!builders.ContainsKey(name)) return false;
			Engine.Reset();
			// Register overwrites by name, so repeated Builds do not pile up entries; each lambda
			// captures its own pair, so every name runs its own builder and then wakes what that
			// builder made.
			foreach (KeyValuePair<string, Action> b in builders) SceneManager.Register(b.Key, () => { b.Value(); Wake(); });
			builders[name]();
			Wake();
			return true;
		}

		static void Wake() {
			// Clearing afterwards lets the next builder start from an empty list.
			foreach (GameObject g in made) g.SetActive(true);
			made.Clear();
		}

		/// <summary>An object that wakes with the rest of the scene.</summary>
		static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, bool rect = false) {
			// A RectTransform is added for objects that are placed in screen pixels.
			GameObject g = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			// Kept inactive, so fields that the builder sets after AddComponent are already in
			// place when Wake activates the object.
			g.SetActive(false);
			g.transform.parent = parent;
			// Set after the parent, so x and y end up as the object's world position whatever
			// parent it has.
			g.transform.position = new Vector3(x, y);
			made.Add(g);
			return g;
		}

		static GameObject Draw(GameObject g, float width = 1, float height = 1) {
			// A blank sprite of the given size in world units, named after the object; the default
			// size is 1 by 1.
			g.AddComponent<SpriteRenderer>().sprite = new Sprite(width, height) { name = g.name };
			return g;
		}

		static GameObject Box(GameObject g, float width, float height) {
			g.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
			return g;
		}

		static Camera MainCamera() {
			// Centred at half of the 12.8 by 7.2 area that the Level ground and the top-down walls
			// span.
			return Make("Main Camera", 6.4f, 3.6f).AddComponent<Camera>();
		}

		static void Level() {
			// Made first, so it wakes before every later object and LevelLogic.instance is set by
			// then.
			LevelLogic logic = Make("LevelLogic").AddComponent<LevelLogic>();
			logic.unitSword = UnitPrefab("Sword", UnitType.Sword);
			logic.unitArcher = UnitPrefab("Archer", UnitType.Archer);
			logic.unitHeal = UnitPrefab("Heal", UnitType.Heal);
			logic.unitMace = UnitPrefab("Mace", UnitType.Mace);
			logic.unitDragon = UnitPrefab("Dragon", UnitType.Dragon);
			logic.spellStun = SpellPrefab("Stun", SpellType.Stun);
			logic.spellStorm = SpellPrefab("Storm", SpellType.Storm);
			logic.spellBoost = SpellPrefab("Boost", SpellType.Boost);
			// The speed is in world units per second, because Projectile moves speed times
			// deltaTime each frame; an arrow at 4 crosses the 12.8 wide field in 3.2 s.
			logic.arrow = ProjectilePrefab("Arrow", 4);
			logic.bomb = ProjectilePrefab("Bomb", 3);
			logic.melee = ProjectilePrefab("Melee", 6);
			logic.lifeForce = ProjectilePrefab("LifeForce", 3);
			logic.healthBar = GameObject.CreatePrefab("HealthBar");
			// Created with new GameObject rather than Make, so it is not in made; it belongs to
			// the prefab as its child.
			GameObject fill = new GameObject("Fill");
			fill.transform.parent = logic.healthBar.transform;
			Draw(fill, 0.5f, 0.1f).AddComponent<BaseFillBar>();
			logic.deadEffect = EffectPrefab("Dead");
			logic.towerDestroyEffect = EffectPrefab("TowerDestroy");
			logic.boostEffect = EffectPrefab("Boost");
			logic.stormEffect = EffectPrefab("Storm");
			logic.stunEffect = EffectPrefab("Stun");
			MainCamera();
			// Centred at 6.4 with a width of 12.8, so it spans x 0 to 12.8, and its top is at y 1.
			Box(Make("Ground", 6.4f, 0.5f), 12.8f, 1);
			Castle(1, 1, true, "Tower1a", 2.5f, "Tower1b", 4);
			// Mirror of player 1 across x 6.4: each x is 12.8 minus the matching value, such as
			// 12.8 minus 2.5 giving 10.3.
			Castle(2, 11.8f, false, "Tower2a", 10.3f, "Tower2b", 8.8f);
		}

		static void Castle(int player, float x, bool playerControlled, string tower1, float x1, string tower2, float x2) {
			// A 1 by 1 sprite at y 1.5 spans y 1 to 2, so it stands on the ground's top; the
			// towers below do the same with a height of 1.
			Castle castle = Draw(Make("Castle" + player, x, 1.5f)).AddComponent<Castle>();
			castle.playerNum = player;
			castle.playerControlled = playerControlled;
			castle.tower1 = Draw(Make(tower1, x1, 1.5f), 0.5f, 1).AddComponent<Tower>();
			castle.tower2 = Draw(Make(tower2, x2, 1.5f), 0.5f, 1).AddComponent<Tower>();
			// Both towers and both buttons point back to their castle.
			castle.tower1.castle = castle.tower2.castle = castle;
			// Stacked above the castle's x: the train button at 6.5, the train slider at 6, the
			// cast button at 5.5 and the cast slider at 5.
			castle.trainButton = Make("TrainButton" + player, x, 6.5f).AddComponent<InputButton>();
			castle.castButton = Make("CastButton" + player, x, 5.5f).AddComponent<InputButton>();
			castle.trainButton.castle = castle.castButton.castle = castle;
			castle.trainSlider = Slider("TrainSlider" + player, castle, x, 6);
			castle.castSlider = Slider("CastSlider" + player, castle, x, 5);
		}

		static ProgressSlider Slider(string name, Castle castle, float x, float y) {
			GameObject g = Make(name, x, y);
			// A UI Slider sits next to the ProgressSlider on the same object, and Show prints it
			// as value.
			g.AddComponent<Slider>();
			ProgressSlider slider = g.AddComponent<ProgressSlider>();
			slider.castle = castle;
			return slider;
		}

		static GameObject UnitPrefab(string name, UnitType type) {
			GameObject g = Draw(GameObject.CreatePrefab(name), 0.5f, 0.5f);
			g.AddComponent<Animator>();
			Unit unit = g.AddComponent<Unit>();
			unit.unitType = type;
			// Two controllers that differ only by name, one for each side.
			unit.player1Controller = new RuntimeAnimatorController { name = "Player1" };
			unit.player2Controller = new RuntimeAnimatorController { name = "Player2" };
			return g;
		}

		static GameObject SpellPrefab(string name, SpellType type) {
			GameObject g = GameObject.CreatePrefab(name);
			g.AddComponent<Spell>().spellType = type;
			return g;
		}

		static GameObject ProjectilePrefab(string name, float speed) {
			GameObject g = Draw(GameObject.CreatePrefab(name), 0.2f, 0.1f);
			g.AddComponent<Projectile>().speed = speed;
			return g;
		}

		static GameObject EffectPrefab(string name) {
			GameObject g = GameObject.CreatePrefab(name);
			g.AddComponent<ParticleSystem>();
			g.AddComponent<CFX_AutoDestructShuriken>();
			return g;
		}

		static void DemoMisc() {
			DemoMiscLogic logic = Make("DemoMiscLogic").AddComponent<DemoMiscLogic>();
			// UI labels near the top of the screen, in pixels.
			GameObject score = Make("ScoreLabel", 100, 700, null, true);
			score.AddComponent<Text>();
			logic.scoreLabel = score.AddComponent<BaseScoreLabel>();
			GameObject time = Make("TimeLabel", 640, 700, null, true);
			time.AddComponent<Text>();
			logic.timeLabel = time.AddComponent<BaseTimeLabel>();
			logic.liveCounter = Make("LivesCounter", 1100, 700, null, true).AddComponent<BaseLivesCounter>();
			logic.liveCounter.activeLife = new Sprite(1, 1) { name = "Life" };
			logic.liveCounter.inactiveLife = new Sprite(1, 1) { name = "NoLife" };
			logic.liveCounter.lifeImages = new List<Image>();
			for (int i = 1; i <= 3; i++) {
				// Children of the counter at x 1140, 1180 and 1220.
				logic.liveCounter.lifeImages.Add(Make("Life" + i, 1100 + i * 40, 700, logic.liveCounter.transform, true).AddComponent<Image>());
			}
			// One bar is in world units at the camera's centre, and the other is in UI pixels.
			logic.fillBar = FillBar("FillBar", 6.4f, 3.6f, false);
			logic.fillBarUI = FillBar("FillBarUI", 640, 100, true);
		}

		static BaseFillBar FillBar(string name, float x, float y, bool rect) {
			GameObject container = Make(name, x, y, null, rect);
			// The fill sits at the container's position as its child; only the world bar gets a 2
			// by 0.2 sprite.
			GameObject fill = Make(name + "Fill", x, y, container.transform, rect);
			if (!rect) Draw(fill, 2, 0.2f);
			return fill.AddComponent<BaseFillBar>();
		}

		static void DemoTransition() {
			MainCamera();
			DemoTransitionLogic logic = Make("DemoTransitionLogic").AddComponent<DemoTransitionLogic>();
			logic.shrink = Out("ShrinkOut", 1, BaseTransition.TransitionOutType.shrink);
			logic.fadeOut = Out("FadeOut", 2, BaseTransition.TransitionOutType.fade);
			logic.rightOut = Out("RightOut", 3, BaseTransition.TransitionOutType.right);
			logic.leftOut = Out("LeftOut", 4, BaseTransition.TransitionOutType.left);
			logic.upOut = Out("UpOut", 5, BaseTransition.TransitionOutType.up);
			logic.downOut = Out("DownOut", 6, BaseTransition.TransitionOutType.down);
			logic.rotateOut = Out("RotateOut", 7, BaseTransition.TransitionOutType.rotate);
			string[] ins = { "FadeIn", "LeftIn", "RightIn", "DownIn", "UpIn", "GrowIn", "RotateIn" };
			for (int i = 0; i < ins.Length; i++) {
				BaseTransition t = Draw(Make(ins[i], 1 + i * 1.5f, 2)).AddComponent<BaseTransition>();
				t.transitionInAutoStart = true;
				// The type is taken from the loop index, so the names in ins label the objects
				// correctly only while they match the order of TransitionInType.
				t.transitionInType = (BaseTransition.TransitionInType)i;
			}
		}

		static BaseTransition Out(string name, int i, BaseTransition.TransitionOutType type) {
			// i from 1 to 7 gives x 1, 2.5 up to 10, the same columns as the in row at y 2, here
			// at y 5.
			BaseTransition t = Draw(Make(name, i * 1.5f - 0.5f, 5)).AddComponent<BaseTransition>();
			t.transitionOutAutoStart = true;
			t.transitionOutType = type;
			return t;
		}

		static void DemoTransitionUI() {
			MainCamera();
			DemoTransitionUILogic logic = Make("DemoTransitionUILogic").AddComponent<DemoTransitionUILogic>();
			logic.shrink = OutUI("ShrinkOut", 1, BaseTransitionUI.TransitionUIOutType.shrink);
			logic.fadeOut = OutUI("FadeOut", 2, BaseTransitionUI.TransitionUIOutType.fade);
			logic.rightOut = OutUI("RightOut", 3, BaseTransitionUI.TransitionUIOutType.right);
			logic.leftOut = OutUI("LeftOut", 4, BaseTransitionUI.TransitionUIOutType.left);
			logic.upOut = OutUI("UpOut", 5, BaseTransitionUI.TransitionUIOutType.up);
			logic.downOut = OutUI("DownOut", 6, BaseTransitionUI.TransitionUIOutType.down);
			logic.rotateOut = OutUI("RotateOut", 7, BaseTransitionUI.TransitionUIOutType.rotate);
			string[] ins = { "FadeIn", "LeftIn", "RightIn", "DownIn", "UpIn", "GrowIn", "RotateIn" };
			for (int i = 0; i < ins.Length; i++) {
				// The UI row runs from x 100 to 1000 in steps of 150 at y 200; OutUI uses the same
				// columns at y 500.
				BaseTransitionUI t = Make(ins[i], 100 + i * 150, 200, null, true).AddComponent<BaseTransitionUI>();
				t.transitionInAutoStart = true;
				t.transitionInType = (BaseTransitionUI.TransitionUIInType)i;
			}
		}

		static BaseTransitionUI OutUI(string name, int i, BaseTransitionUI.TransitionUIOutType type) {
			BaseTransitionUI t = Make(name, i * 150 - 50, 500, null, true).AddComponent<BaseTransitionUI>();
			t.transitionOutAutoStart = true;
			t.transitionOutType = type;
			return t;
		}

		static void DemoTravel() {
			DemoTravelLogic logic = Make("DemoTravelLogic").AddComponent<DemoTravelLogic>();
			// A row at y 2 from x 1 to 6, with the target at (10, 6).
			logic.ToPositionWithSpeed = Traveller("ToPositionWithSpeed", 1);
			logic.ToPositionInTime = Traveller("ToPositionInTime", 2);
			logic.WithSpeedInTime = Traveller("WithSpeedInTime", 3);
			logic.WithSpeed = Traveller("WithSpeed", 4);
			logic.ToTargetWithSpeed = Traveller("ToTargetWithSpeed", 5);
			logic.ToTargetInTime = Traveller("ToTargetInTime", 6);
			logic.target = Draw(Make("Target", 10, 6));
		}

		static BaseTravel Traveller(string name, float x) {
			return Draw(Make(name, x, 2), 0.5f, 0.5f).AddComponent<BaseTravel>();
		}

		static T Player<T>(string name, float x, float y) where T : BasePlayer {
			// The drawn square and its collider are both 0.5 by 0.5, and the Rigidbody2D is added
			// before the controller.
			GameObject g = Box(Draw(Make(name, x, y), 0.5f, 0.5f), 0.5f, 0.5f);
			g.AddComponent<Rigidbody2D>();
			return g.AddComponent<T>();
		}

		static void DemoPlatformer() {
			BaseCameraLogic view = MainCamera().gameObject.AddComponent<BaseCameraLogic>();
			Box(Make("Ground", 6.4f, 0.5f), 12.8f, 1);
			view.followX = view.followY = true;
			view.players = new BasePlayer[] { Player<DemoPlatformerPlayerController>("Player", 3, 3) };
		}

		static void DemoTopDown() {
			MainCamera();
			// Four 0.5 thick walls enclose x 0 to 12.8 and y 0 to 7.2; for example, WallTop at
			// 6.95 spans 6.7 to 7.2.
			Box(Make("WallBottom", 6.4f, 0.25f), 12.8f, 0.5f);
			Box(Make("WallTop", 6.4f, 6.95f), 12.8f, 0.5f);
			Box(Make("WallLeft", 0.25f, 3.6f), 0.5f, 7.2f);
			Box(Make("WallRight", 12.55f, 3.6f), 0.5f, 7.2f);
			Player<DemoTopDownPlayerController>("Player1", 4, 3.6f).playerNum = 1;
			Player<DemoTopDownPlayerController>("Player2", 8.8f, 3.6f).playerNum = 2;
		}

		static void DemoButtonGrid() {
			BaseCameraLogic view = MainCamera().gameObject.AddComponent<BaseCameraLogic>();
			// Every camera control is on, and zoom is kept between 2 and 5.
			view.canPress = view.canDrag = view.canMove = view.canWheel = view.canPinch = view.canZoom = view.boundZoom = true;
			view.zoomMin = 2;
			view.zoomMax = 5;
			for (int i = 0; i < 9; i++) {
				// A 3 by 3 grid: i % 3 picks the column (x 4.4, 6.4, 8.4) and the integer i / 3
				// picks the row (y 5.6, 3.6, 1.6), so Button5 sits at the camera's centre.
				GameObject button = Box(Draw(Make("Button" + (i + 1), 4.4f + i % 3 * 2, 5.6f - i / 3 * 2)), 1, 1);
				button.AddComponent<BaseInputListener>();
				button.AddComponent<DemoButtonGridBtn>();
				// Only Button1 gets a transition that starts its out type on its own.
				if (i == 0) button.AddComponent<BaseTransition>().transitionOutAutoStart = true;
			}
		}

		static void DemoEffects() {
			MainCamera();
			foreach (BaseSimpleEffects.EffectType type in Enum.GetValues(typeof(BaseSimpleEffects.EffectType))) {
				// One object for each enum value, with x = 1 + 2 × value, so the spacing follows
				// the enum's integer values.
				BaseSimpleEffects e = Draw(Make("Effect_" + type, 1 + (int)type * 2, 6)).AddComponent<BaseSimpleEffects>();
				e.autoStart = true;
				e.autoStartEffect = type;
			}
			foreach (BaseSimpleEffectsUI.EffectUIType type in Enum.GetValues(typeof(BaseSimpleEffectsUI.EffectUIType))) {
				BaseSimpleEffectsUI e = Make("EffectUI_" + type, 100 + (int)type * 200, 400, null, true).AddComponent<BaseSimpleEffectsUI>();
				e.autoStart = true;
				e.autoStartEffect = type;
			}
			GameObject text = Make("FloatingText", 6.4f, 3);
			text.AddComponent<TextMesh>();
			BaseTransition fade = text.AddComponent<BaseTransition>();
			// The text starts both its in and out transitions on its own.
			fade.transitionInAutoStart = fade.transitionOutAutoStart = true;
			text.AddComponent<BaseFloatingText>().text = "+100";
			Make("TestAnimations", 2, 3).AddComponent<Animator>().gameObject.AddComponent<BaseTestAnimations>();
			Particles(Make("AutoDestruct", 1, 1)).AddComponent<CFX_AutoDestructShuriken>();
			GameObject looped = Particles(Make("AutoStopLooped", 3, 1));
			// Set to loop, so the system counts as alive until something stops it.
			looped.GetComponent<ParticleSystem>().loop = true;
			looped.AddComponent<CFX_AutoStopLoopedEffect>();
			CFX_Demo_Translate translate = looped.AddComponent<CFX_Demo_Translate>();
			translate.speed = 1;
			translate.axis = new Vector3(1, 0, 0);
			GameObject parent = Make("WhenNoChildren", 5, 1);
			parent.AddComponent<CFX_AutodestructWhenNoChildren>();
			// The parent holds only this particle child, which has its own auto destruct.
			Particles(Make("Child", 5, 1, parent.transform)).AddComponent<CFX_AutoDestructShuriken>();
			GameObject fix = Make("ThreadFix", 7, 1);
			fix.AddComponent<CFX_ShurikenThreadFix>();
			// This particle child has no auto destruct of its own.
			Particles(Make("FixedChild", 7, 1, fix.transform));
			GameObject centre = Make("Centre", 9, 1);
			// An empty object that serves only as the point the camera helper turns around.
			Make("RotateCamera", 11, 1).AddComponent<CFX_Demo_RotateCamera>().rotationCenter = centre.transform;
			Make("InspectorHelp", 12, 1).AddComponent<CFX_InspectorHelp>().Title = "Help";
		}

		static GameObject Particles(GameObject g) {
			g.AddComponent<ParticleSystem>();
			return g;
		}
	}
}
