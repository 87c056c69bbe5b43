/*
 * Checks the demo scenes and the Base helpers for labels, fill bars, simple effects, transitions,
 * travels, sound and scene loading. Each test runs frames and waits through Play, then reads the
 * objects' alpha, scale, angle, position or text. Some tests load a demo scene; others call
 * Engine.Reset and build bare GameObjects, so the helpers act on objects that carry only the
 * components given to them. Asserted times are the sum of the waits since the effect or travel
 * started.
 */
using System.Linq;
using Base;
using Demo;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {
	/// <summary>Labels, effects, transitions, travel, sound, scenes and the effect helpers.</summary>
	public class EffectTests {
		static GameObject Find(string name) { return GameObject.Find(name); }

		/// <summary>
		/// Reads the sprite name of the named Image, which tells the Life and NoLife icons apart.
		/// </summary>
		static string Sprite(string name) { return Play.Find<Image>(name).sprite.name; }

		/// <summary>
		/// UI objects with a CanvasGroup report its alpha and others fall back to their colour
		/// alpha, so one check serves both the plain and the UI variants.
		/// </summary>
		static float Alpha(string name) {
			CanvasGroup group = Play.Find<CanvasGroup>(name);
			return group != null ? group.alpha : Find(name).GetColorA();
		}

		[Fact]
		public void LabelsCountAndLivesAndBarsFillEveryFiveSeconds() {
			Play.Scene("DemoMisc");
			Play.Wait(0.5f);
			// Half a second in, no life icon is on, the bar is empty and the time label already
			// shows four fields.
			Assert.Equal(new[] { "NoLife", "NoLife", "NoLife" }, new[] { Sprite("Life1"), Sprite("Life2"), Sprite("Life3") });
			Assert.Equal(0, Play.Find<BaseFillBar>("FillBarFill").percent);
			Assert.Equal("01:03:38:20", Play.Find<Text>("TimeLabel").text);
			// After five seconds one life and a tenth of each bar are filled, and the plain bar's
			// x scale equals its percent.
			Play.Wait(5);
			Assert.Equal(new[] { "Life", "NoLife", "NoLife" }, new[] { Sprite("Life1"), Sprite("Life2"), Sprite("Life3") });
			Assert.Equal(0.1f, Play.Find<BaseFillBar>("FillBarFill").percent);
			Assert.Equal(0.1f, Play.Find<BaseFillBar>("FillBarUIFill").percent);
			Assert.Equal(0.1f, Find("FillBarFill").transform.localScale.x);
			Play.Wait(1);
			// One more second lets the score label's text catch up with its score.
			Assert.Equal(Play.Find<BaseScoreLabel>("ScoreLabel").score.ToString(), Play.Find<Text>("ScoreLabel").text);
			// At ten seconds the second life is on and the UI bar is at 0.2.
			Play.Wait(4);
			Assert.Equal("Life", Sprite("Life2"));
			Assert.Equal(0.2f, Play.Find<BaseFillBar>("FillBarUIFill").percent, 3);
		}

		[Fact]
		public void TimeLabelShowsHoursAndMillisecondsAndScoreLabelMovesByItsStep() {
			Engine.Reset();
			GameObject g = new GameObject("time", typeof(Text), typeof(BaseTimeLabel));
			BaseTimeLabel time = g.GetComponent<BaseTimeLabel>();
			// −3723.25 s is 3600 + 120 + 3 s plus 0.25 s, so the text is −01:02:03.250, with the
			// sign kept and milliseconds in three digits.
			time.time = -3723.25f;
			time.showMilliSeconds = true;
			Play.Frame();
			Assert.Equal("-01:02:03.250", g.GetComponent<Text>().text);
			// 65 s is 1 min 5 s; with zero hours that field is left out unless showZeroHours is
			// set.
			time.time = 65;
			time.showMilliSeconds = false;
			Play.Frame();
			Assert.Equal("01:05", g.GetComponent<Text>().text);
			time.showZeroHours = true;
			Play.Frame();
			Assert.Equal("00:01:05", g.GetComponent<Text>().text);

			GameObject s = new GameObject("score", typeof(Text), typeof(BaseScoreLabel));
			s.GetComponent<BaseScoreLabel>().score = 1000;
			// After 0.5 s the text reads 527 and after 1 s the full 1000, so the text counts up to
			// the score over time.
			Play.Frame();
			Play.Wait(0.5f);
			Assert.Equal("527", s.GetComponent<Text>().text);
			Play.Wait(0.5f);
			Assert.Equal("1000", s.GetComponent<Text>().text);
		}

		[Fact]
		public void EachEffectPlaysAndEnds() {
			Play.Scene("DemoEffects");
			// A quarter second in, the fades have moved 0.25 of the way, the pulse is at 1.0625
			// and the spin at 90 degrees, for both the sprite and the UI versions.
			Play.Wait(0.25f);
			foreach (string prefix in new[] { "Effect_", "EffectUI_" }) {
				Assert.Equal(0.75f, Alpha(prefix + "fadeout"), 2);
				Assert.Equal(0.25f, Alpha(prefix + "fadein"), 2);
				Assert.Equal(0.75f, Alpha(prefix + "flash"), 2);
				Assert.Equal(1.0625f, Find(prefix + "pulse").transform.localScale.x, 2);
				Assert.Equal(90, Find(prefix + "spin").transform.localEulerAngles.z, 0);
			}
			// The shake is off its rest x of 11, but within 0.01 of it.
			Vector2 shake = Find("Effect_shake").transform.position;
			Assert.True(shake.x != 11 && Mathf.Abs(shake.x - 11) <= 0.01f);
			// A second later every effect is back at rest: alphas 0, 1 and 1, scale 1, angle 0,
			// and the shake at (11, 6, 0).
			Play.Wait(1);
			foreach (string prefix in new[] { "Effect_", "EffectUI_" }) {
				Assert.Equal(new[] { 0f, 1, 1 }, new[] { Alpha(prefix + "fadeout"), Alpha(prefix + "fadein"), Alpha(prefix + "flash") });
				Assert.Equal(1, Find(prefix + "pulse").transform.localScale.x);
				Assert.Equal(0, Find(prefix + "spin").transform.localEulerAngles.z);
			}
			Assert.Equal(new Vector3(11, 6, 0), Find("Effect_shake").transform.position);

			// The floating text shows +100 between y 5 and 6 and is gone 2.5 s later.
			Assert.Equal("+100", Play.Find<TextMesh>("FloatingText").text);
			Assert.InRange(Find("FloatingText").transform.position.y, 5, 6);
			Play.Wait(2.5f);
			Assert.Null(Find("FloatingText"));
			// The animator state reads 1, then 0 six seconds on.
			Assert.Equal(1, Play.Find<Animator>("TestAnimations").GetInteger("AnimState"));
			Play.Wait(6);
			Assert.Equal(0, Play.Find<Animator>("TestAnimations").GetInteger("AnimState"));
		}

		[Fact]
		public void FadeInOfTheTransparentRepeatAndStopFollowTheirRules() {
			Engine.Reset();
			GameObject g = new GameObject("g", typeof(SpriteRenderer));
			// The sprite starts fully transparent and the fade in still ends at alpha 1; the UI
			// case does the same through a CanvasGroup.
			g.ChangeColorA(0);
			BaseSimpleEffects.StartEffect(g, BaseSimpleEffects.EffectType.fadein, 1, 1);
			Play.Wait(1.1f);
			Assert.Equal(1, g.GetColorA());
			GameObject ui = new GameObject("ui", typeof(RectTransform), typeof(CanvasGroup));
			ui.GetComponent<CanvasGroup>().alpha = 0;
			BaseSimpleEffectsUI.StartEffect(ui, BaseSimpleEffectsUI.EffectUIType.fadein, 1, 1);
			Play.Wait(1.1f);
			Assert.Equal(1, ui.GetComponent<CanvasGroup>().alpha);

			// With 0 as its third argument the flash is still running at 3.25 s, showing the same
			// 0.75 it shows a quarter into a cycle.
			BaseSimpleEffects.StartEffect(g, BaseSimpleEffects.EffectType.flash, 0, 1);
			Play.Wait(3.25f);
			Assert.Equal(0.75f, g.GetColorA(), 2);
			bool ended = false;
			// Starting the pulse sets alpha back to 1 at once; Stop then returns the scale to 1,
			// and the end callback is not called even two seconds later.
			BaseSimpleEffects pulse = BaseSimpleEffects.StartEffect(g, BaseSimpleEffects.EffectType.pulse, 1, 1, () => ended = true);
			Assert.Equal(1, g.GetColorA());
			Play.Wait(0.25f);
			pulse.Stop();
			Assert.Equal(1, g.transform.localScale.x);
			Play.Wait(2);
			Assert.False(ended);
			// The spin started with 2 and 0.5 has called its end by 1.1 s, and the UI spin with 1
			// and 0.5 by 0.6 s.
			BaseSimpleEffects.StartEffect(g, BaseSimpleEffects.EffectType.spin, 2, 0.5f, () => ended = true);
			Play.Wait(1.1f);
			Assert.True(ended);
			bool uiEnded = false;
			BaseSimpleEffectsUI.StartEffect(ui, BaseSimpleEffectsUI.EffectUIType.spin, 1, 0.5f, () => uiEnded = true);
			Play.Wait(0.6f);
			Assert.True(uiEnded);
		}

		[Fact]
		public void TransitionsPlayInAndOutAndRemoveThroughThem() {
			foreach (string scene in new[] { "DemoTransition", "DemoTransitionUI" }) {
				Play.Scene(scene);
				// At 0.25 s every transition is half done: alpha 0.5, the shrink at half scale,
				// the rotation at 180 degrees and the slides more than 5 units apart.
				Play.Wait(0.25f);
				string[] outs = { "ShrinkOut", "FadeOut", "RightOut", "LeftOut", "UpOut", "DownOut", "RotateOut" };
				string[] ins = { "FadeIn", "LeftIn", "RightIn", "DownIn", "UpIn", "GrowIn", "RotateIn" };
				foreach (string name in outs.Concat(ins)) Assert.Equal(0.5f, Alpha(name), 1);
				Assert.Equal(0.5f, Find("ShrinkOut").transform.localScale.x, 1);
				Assert.Equal(180, Find("RotateOut").transform.localEulerAngles.z, 0);
				Assert.True(Find("RightOut").transform.position.x > Find("LeftOut").transform.position.x + 5);
				Assert.True(Find("UpOut").transform.position.y > Find("DownOut").transform.position.y + 5);
				Assert.True(Find("RightIn").transform.position.x < Find("LeftIn").transform.position.x - 5);
				Vector3 start = Find("GrowIn").transform.position;
				// Half a second on, the outs are gone and the ins are opaque and back in place:
				// GrowIn at scale 1 where it started, and UpIn level with DownIn.
				Play.Wait(0.5f);
				foreach (string name in outs) Assert.Null(Find(name));
				foreach (string name in ins) Assert.Equal(1, Alpha(name));
				Assert.Equal(start, Find("GrowIn").transform.position);
				Assert.Equal(1, Find("GrowIn").transform.localScale.x);
				Assert.Equal(Find("UpIn").transform.position.y, Find("DownIn").transform.position.y);
			}
		}

		[Fact]
		public void TransitionHelpersStartUnlessRunningAndAPanelComesBackToItsPlace() {
			Engine.Reset();
			// A Camera is placed in the bare scene before the transitions run.
			new GameObject("cam").AddComponent<Camera>();
			GameObject g = new GameObject("g", typeof(SpriteRenderer));
			BaseTransition.StartTransitionIn(g, BaseTransition.TransitionInType.fade, 0, 1);
			Play.Wait(0.25f);
			// A quarter second into the fade in, an out fade starts; after a second out call half
			// a second later, with true as its last argument, g is still alive, at alpha 0, once
			// the running out fade ends.
			BaseTransition.StartTransitionOut(g, BaseTransition.TransitionOutType.fade, 0, 1, false);
			Play.Wait(0.5f);
			BaseTransition.StartTransitionOut(g, BaseTransition.TransitionOutType.fade, 0, 0.1f, true);
			Play.Wait(0.6f);
			Assert.True(g != null);
			Assert.Equal(0, g.GetColorA(), 2);

			// The panel starts at (100, 200); with false as the last argument, sliding out right
			// leaves it inactive, and fading in brings it back to that place.
			GameObject panel = new GameObject("panel", typeof(RectTransform));
			panel.transform.position = new Vector3(100, 200);
			BaseTransitionUI.StartTransitionOut(panel, BaseTransitionUI.TransitionUIOutType.right, 0, 0.5f, false);
			Play.Wait(0.6f);
			Assert.False(panel.activeSelf);
			BaseTransitionUI.StartTransitionIn(panel, BaseTransitionUI.TransitionUIInType.fade, 0, 0.5f);
			Play.Wait(0.6f);
			Assert.Equal(new Vector3(100, 200), panel.transform.position);
			// A shrink cut off at 0.25 s by a fade in ends at scale 1.
			BaseTransitionUI.StartTransitionOut(panel, BaseTransitionUI.TransitionUIOutType.shrink, 0, 0.5f, false);
			Play.Wait(0.25f);
			BaseTransitionUI.StartTransitionIn(panel, BaseTransitionUI.TransitionUIInType.fade, 0, 0.5f);
			Play.Wait(0.6f);
			Assert.Equal(1, panel.transform.localScale.x);
		}

		[Fact]
		public void RemoveWithoutATransitionDestroysTheObjectByTheFrameEnd() {
			Engine.Reset();
			GameObject plain = new GameObject("plain");
			GameObject waiting = new GameObject("waiting", typeof(BaseTransition));
			// Both are still there in the frame of the call and gone after it, whether or not a
			// BaseTransition component is present.
			plain.Remove();
			waiting.Remove();
			Assert.True(plain != null);
			Play.Frame();
			Assert.True(plain == null);
			Assert.True(waiting == null);
		}

		[Fact]
		public void TravelsMoveInTheirSixModesAndCallTheirEnds() {
			Play.Scene("DemoTravel");
			// After 10.1 s each of the six travels has reached its recorded place, the speed-based
			// ones within a few hundredths.
			Play.Wait(10.1f);
			Assert.Equal(0, Find("ToPositionInTime").transform.position.magnitude, 2);
			Assert.Equal(new Vector3(10, 6, 0), Find("ToTargetInTime").transform.position);
			Assert.Equal(4, Find("WithSpeedInTime").transform.position.y, 2);
			Assert.Equal(4.02f, Find("WithSpeed").transform.position.y, 2);
			Assert.InRange(Find("ToPositionWithSpeed").transform.position.x, 0.05f, 0.15f);
			Assert.Equal(2.02f, Vector2.Distance(Find("ToTargetWithSpeed").transform.position, new Vector2(5, 2)), 2);

			int ended = 0;
			GameObject g = Find("ToTargetWithSpeed");
			// Each travel calls its end once, so ended is 2 after both.
			BaseTravel.ToTargetWithSpeed(g, Find("Target"), 10, () => ended++);
			Play.Wait(1);
			BaseTravel.ToPositionWithSpeed(g, Vector2.zero, 20, () => ended++);
			Play.Wait(1);
			Assert.Equal(2, ended);
			Assert.InRange(g.transform.position.magnitude, 0, 0.34f);
		}

		[Fact]
		public void ATravelToAMovingTargetArrivesOnTime() {
			Engine.Reset();
			GameObject target = new GameObject("target"), traveller = new GameObject("traveller");
			// The target moves right at 3 per second; the travel towards it ends by 2.02 s at the
			// target's current x, not at the x it had when the travel started.
			BaseTravel.WithSpeed(target, Vector2.right, 3);
			bool ended = false;
			BaseTravel.ToTargetInTime(traveller, target, 2, () => ended = true);
			Play.Wait(2.02f);
			Assert.True(ended);
			Assert.Equal(target.transform.position.x, traveller.transform.position.x, 3);
		}

		[Fact]
		public void ANewTravelReplacesATargetTravelAndOneStartedByAnEndIsKept() {
			Engine.Reset();
			GameObject target = new GameObject("target"), traveller = new GameObject("traveller");
			target.transform.position = new Vector3(10, 0);
			// After 0.5 s at speed 1 the traveller is at x 0.5; the WithSpeed travel upward
			// replaces it, so x stays 0.5 while y reaches 2 after one second at 2.
			BaseTravel.ToTargetWithSpeed(traveller, target, 1);
			Play.Wait(0.5f);
			BaseTravel.WithSpeed(traveller, Vector2.up, 2);
			Play.Wait(1);
			Assert.Equal(0.5f, traveller.transform.position.x, 2);
			Assert.Equal(2, traveller.transform.position.y, 1);

			bool ended = false;
			// The second travel is started from the first one's end and is kept: it ends at x 1
			// and calls its own end within 1.1 s.
			BaseTravel.ToPositionInTime(traveller, Vector2.zero, 0.5f, () => BaseTravel.ToPositionInTime(traveller, Vector2.one, 0.5f, () => ended = true));
			Play.Wait(1.1f);
			Assert.True(ended);
			Assert.Equal(1, traveller.transform.position.x, 1);
		}

		[Fact]
		public void SoundManagerPlaysSoundsAndMusicUnderTheVolumes() {
			Engine.Reset();
			SoundManager sound = SoundManager.instance;
			AudioSource music = sound.GetComponent<AudioSource>();
			GameObject g = new GameObject("g");
			AudioClip clip = new AudioClip();
			// PlaySound adds an AudioSource to g, playing, with a pitch within 0.1 of 1.
			sound.PlaySound(g, clip, 0.2f);
			AudioSource source = g.GetComponent<AudioSource>();
			Assert.True(source.isPlaying);
			Assert.InRange(source.pitch, 0.9f, 1.1f);
			// Music plays looped on the manager's own AudioSource with the given clip, and can be
			// stopped and restarted.
			sound.PlayMusic(clip);
			Assert.True(music.isPlaying && music.loop);
			Assert.Same(clip, music.clip);
			sound.StopMusic();
			Assert.False(music.isPlaying);
			sound.PlayMusic(clip);
			Assert.True(music.isPlaying);
			// Volumes set on the manager show on AudioListener and on the music source after one
			// frame.
			sound.masterVolume = 0.5f;
			sound.musicVolume = 0.3f;
			Play.Frame();
			Assert.Equal(0.5f, AudioListener.volume);
			Assert.Equal(0.3f, music.volume);
			// At master volume 0, PlaySound adds no AudioSource at all.
			sound.masterVolume = 0;
			GameObject quiet = new GameObject("quiet");
			sound.PlaySound(quiet, clip);
			Assert.Null(quiet.GetComponent<AudioSource>());
		}

		[Fact]
		public void DemoMenuLoadsASceneAndKeptSingletonsSurvive() {
			Play.Scene("DemoMenu");
			SoundManager sound = SoundManager.instance;
			// The scene does not change until the frame ends; afterwards the menu is gone, the
			// travel demo's logic exists, and the same SoundManager object is still there.
			Find("DemoMenu").SendMessage("LoadScene", "DemoTravel");
			Assert.NotNull(Find("DemoMenu"));
			Play.Frame();
			Assert.Null(Find("DemoMenu"));
			Assert.NotNull(DemoTravelLogic.instance);
			Assert.True(sound != null);
			Assert.Same(sound, SoundManager.instance);
		}

		[Fact]
		public void EffectHelpersStopTranslateDestroyAndRestartParticles() {
			Play.Scene("DemoEffects");
			ParticleSystem fixedChild = Play.Find<ParticleSystem>("FixedChild");
			// Emission is off before the first frame, and on with the system alive after it.
			Assert.False(fixedChild.enableEmission);
			Play.Frame();
			Assert.True(fixedChild.enableEmission && fixedChild.IsAlive());
			// The rotating camera is 2 units from Centre, left of x 11.
			Assert.Equal(2, Vector2.Distance(Find("RotateCamera").transform.position, Find("Centre").transform.position), 3);
			Assert.True(Find("RotateCamera").transform.position.x < 11);
			// Unlock is sent as a message and clears Locked.
			Find("InspectorHelp").SendMessage("Unlock");
			Assert.False(Play.Find<CFX_InspectorHelp>("InspectorHelp").Locked);

			// After 2 s the auto-destruct object and the one waiting for no children are gone,
			// while AutoStopLooped is still moving.
			Play.Wait(2);
			Assert.Null(Find("AutoDestruct"));
			Assert.Null(Find("WhenNoChildren"));
			Assert.NotEqual(3, Find("AutoStopLooped").transform.position.x);
			// By 3 s AutoStopLooped's particles are dead and its translate is disabled, and it
			// stays put through the next second.
			Play.Wait(1);
			Vector3 stopped = Find("AutoStopLooped").transform.position;
			Assert.False(Play.Find<ParticleSystem>("AutoStopLooped").IsAlive());
			Assert.False(Play.Find<CFX_Demo_Translate>("AutoStopLooped").enabled);
			Play.Wait(1);
			Assert.Equal(stopped, Find("AutoStopLooped").transform.position);

			// With OnlyDeactivate set, 1.6 s later the object is inactive but not destroyed.
			GameObject kept = new GameObject("kept", typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken));
			kept.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
			Play.Wait(1.6f);
			Assert.False(kept.activeSelf);
			Assert.True(kept != null);
		}
	}
}
