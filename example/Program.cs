/*
 * Builds the scene named by the first argument, or Level when there is none, then reads standard
 * input until it ends and treats each line as a command for Run. Most commands change the engine's
 * input state and advance the game by frames of Step seconds. The send command calls a method on a
 * named object without running a frame, and show prints the current state. An exception from any
 * line is printed, and the loop goes on with the next line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Base;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace Example {
	/// <summary>
	/// The start: builds a scene through the engine stand-in, then runs one command a line from
	/// standard input (wait, key, mouse, wheel, touch, send, show).
	/// </summary>
	public static class Program {
		/// <summary>
		/// Every frame that a command runs lasts this long; Wait turns seconds into frames with it,
		/// so wait 0.5 runs 30 frames.
		/// </summary>
		const float Step = 1 / 60f;
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public static void Main(string[] args) {
			string scene = args.Length > 0 ? args[0] : "Level";
			if (!Scenes.Build(scene)) {
				Console.WriteLine("unknown scene " + scene);
				return;
			}
			string line;
			while ((line = Console.ReadLine()) != null) {
				// Runs of spaces give no empty words, and a blank line gives none at all, so it is
				// skipped without a message.
				string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				try {
					// A FormatException from Number, or an exception thrown by game code during a
					// frame, lands in the catch below and ends only this line.
					if (words.Length > 0 && !Run(words)) Console.WriteLine("unknown command: " + line);
				} catch (Exception e) {
					Console.WriteLine("error in " + line + ": " + e.Message);
				}
			}
		}

		static float Number(string word) { return float.Parse(word, Inv); }

		/// <summary>False when the command is not understood.</summary>
		static bool Run(string[] w) {
			switch (w[0]) {
			case "wait":
				if (w.Length != 2) return false;
				Wait(Number(w[1]));
				return true;
			case "key":
				if (w.Length != 3 || !Enum.TryParse(w[1], out KeyCode key)) return false;
				// Only records the key, so nothing reacts until a later command runs a frame; any
				// third word other than down releases the key.
				Input.SetKey(key, w[2] == "down");
				return true;
			case "mouse":
				if (w.Length < 3) return false;
				Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]));
				if (w.Length > 3) Input.SetMouseButton(0, w[3] == "down");
				Engine.Frame(Step);
				return true;
			case "wheel":
				if (w.Length != 2) return false;
				// The scroll lasts exactly one frame and is zeroed after it, so later frames see
				// no wheel movement.
				Input.mouseScrollDelta = new Vector2(0, Number(w[1]));
				Engine.Frame(Step);
				Input.mouseScrollDelta = Vector2.zero;
				return true;
			case "touch":
				List<Touch> touches = new List<Touch>();
				// Words go in triples of phase, x and y, so touch Began 10 20 Moved 30 40 gives
				// fingers 0 and 1; leftover words short of a triple are ignored, and touch alone
				// sets an empty touch list.
				for (int i = 1; i + 2 < w.Length; i += 3) {
					// A bad phase returns before SetTouches, so none of the line's touches is
					// applied.
					if (!Enum.TryParse(w[i], out TouchPhase phase)) return false;
					touches.Add(new Touch { phase = phase, position = new Vector2(Number(w[i + 1]), Number(w[i + 2])), fingerId = touches.Count });
				}
				Input.SetTouches(touches.ToArray());
				Engine.Frame(Step);
				return true;
			case "send":
				if (w.Length < 3) return false;
				GameObject g = GameObject.Find(w[1]);
				if (g == null) {
					Console.WriteLine("unknown object " + w[1]);
				} else {
					g.SendMessage(w[2], w.Length > 3 ? Arg(w[3]) : null);
				}
				return true;
			case "show":
				Show();
				return true;
			}
			return false;
		}

		/// <summary>Runs frames of 1/60 s for the given seconds.</summary>
		public static void Wait(float seconds) {
			// Rounds to whole frames: 0.01 s gives 1 frame, 0.005 s gives 0, and a negative time
			// runs none.
			for (int i = Mathf.RoundToInt(seconds / Step); i > 0; i--) Engine.Frame(Step);
		}

		static object Arg(string word) {
			// Float is tried first, so 1 arrives as the float 1, not an int; then true or false is
			// tried, and anything else stays a string.
			if (float.TryParse(word, NumberStyles.Float, Inv, out float f)) return f;
			if (bool.TryParse(word, out bool b)) return b;
			return word;
		}

		/// <summary>
		/// At most two decimals, with trailing zeros dropped: 3.456 prints 3.46 and 2.0 prints 2.
		/// </summary>
		static string F(float f) { return f.ToString("0.##", Inv); }

		/// <summary>Prints every active scene object with what a player sees of it.</summary>
		public static void Show() {
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
				GameObject g = t.gameObject;
				List<string> parts = new List<string> { g.name, "x " + F(t.position.x), "y " + F(t.position.y) };
				Target target = g.GetComponent<Target>();
				if (target != null) parts.Add("health " + F(target.health));
				Unit unit = g.GetComponent<Unit>();
				if (unit != null) parts.Add("type " + unit.unitType);
				Text text = g.GetComponent<Text>();
				if (text != null) parts.Add("text " + text.text);
				TextMesh mesh = g.GetComponent<TextMesh>();
				if (mesh != null) parts.Add("text " + mesh.text);
				Image image = g.GetComponent<Image>();
				if (image != null && image.sprite != null) parts.Add("sprite " + image.sprite.name);
				Slider slider = g.GetComponent<Slider>();
				if (slider != null) parts.Add("value " + F(slider.value));
				SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
				if (sprite != null) parts.Add("alpha " + F(sprite.color.a));
				CanvasGroup group = g.GetComponent<CanvasGroup>();
				if (group != null) parts.Add("alpha " + F(group.alpha));
				// Scale and angle are printed only when they differ from their defaults of 1 and
				// 0.
				if (t.localScale.x != 1 || t.localScale.y != 1) parts.Add("scale " + F(t.localScale.x) + " " + F(t.localScale.y));
				if (t.localEulerAngles.z != 0) parts.Add("angle " + F(t.localEulerAngles.z));
				BaseFillBar bar = g.GetComponent<BaseFillBar>();
				if (bar != null) parts.Add("percent " + F(bar.percent));
				Camera cam = g.GetComponent<Camera>();
				if (cam != null) parts.Add("size " + F(cam.orthographicSize));
				Animator animator = g.GetComponent<Animator>();
				if (animator != null) parts.Add("AnimState " + animator.GetInteger("AnimState"));
				Console.WriteLine(string.Join("  ", parts));
			}
		}
	}
}
