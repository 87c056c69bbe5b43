/*
 * Checks the Base helpers against worked numbers. It covers the GameObject extensions that read
 * and move edges through the SpriteRenderer bounds, the camera world edges from BaseQuick, the
 * draw order of BaseRandomer and the instance rule of the SoundManager singleton. Engine.Reset
 * empties the scene before each check.
 */
using System.Collections.Generic;
using Base;
using Game;
using UnityEngine;
using Xunit;

namespace Tests {
	public class HelperTests {
		[Fact]
		public void ExtensionsMeasureTheSpriteBoundsAndFallBackToThePoint() {
			Engine.Reset();
			GameObject g = new GameObject("g");
			g.transform.position = new Vector3(2, 3);
			// With no SpriteRenderer the size reads as one unit, but the edges read as the
			// position itself, 2 and 3.
			Assert.Equal(Vector2.one, g.GetSize());
			Assert.Equal(2, g.GetLeft());
			Assert.Equal(3, g.GetTop());
			g.AddComponent<SpriteRenderer>().sprite = new Sprite(2, 4);
			g.transform.localScale = new Vector3(-1, 0.5f, 1);
			// A 2 by 4 sprite under scale (-1, 0.5) measures 2 by 2, so a negative scale counts by
			// its size. The edges are the center plus or minus 1.
			Assert.Equal(new Vector2(2, 2), g.GetSize());
			Assert.Equal(new Vector2(2, 3), g.GetCenter());
			Assert.Equal(1, g.GetLeft());
			Assert.Equal(3, g.GetRight());
			Assert.Equal(2, g.GetBottom());
			Assert.Equal(4, g.GetTop());
			g.SetLeft(5);
			// SetLeft moves the center, not only the edge: left 5 plus half width 1 gives x 6.
			// Likewise top 10 minus 1 gives y 9.
			Assert.Equal(6, g.transform.position.x);
			g.SetTop(10);
			Assert.Equal(9, g.transform.position.y);
			g.ChangePosXY(1, 1, true);
			// The true flag adds to the current value: (6, 9) plus (1, 1). Alpha 1 plus 0.25 reads
			// 1.25, so it is not clamped.
			Assert.Equal(new Vector2(7, 10), g.GetCenter());
			g.ChangeColorA(0.25f, true);
			Assert.Equal(1.25f, g.GetColorA());
		}

		[Fact]
		public void QuickGivesTheCameraWorldSizeAndEdges() {
			Engine.Reset();
			Camera cam = new GameObject("cam").AddComponent<Camera>();
			cam.transform.position = new Vector3(10, 5);
			cam.orthographicSize = 4.5f;
			// An orthographic size of 4.5 is half of a height of 9, and the asserted width of 16
			// follows a 16:9 aspect. The edges are the center (10, 5) minus or plus the half size.
			Assert.Equal(new Vector2(16, 9), BaseQuick.GetCameraWorldSize());
			Assert.Equal(new Vector2(8, 4.5f), BaseQuick.GetCameraWorldHalfSize());
			Assert.Equal(2, BaseQuick.GetCameraWorldLeft());
			Assert.Equal(18, BaseQuick.GetCameraWorldRight());
			Assert.Equal(0.5f, BaseQuick.GetCameralWorldBottom());
			Assert.Equal(9.5f, BaseQuick.GetCameraWorldTop());
		}

		[Fact]
		public void RandomerUsesEveryDivisionBeforeRepeating() {
			Random.InitState(3);
			BaseRandomer randomer = new BaseRandomer(4);
			for (int round = 0; round < 3; round++) {
				HashSet<int> seen = new HashSet<int>();
				// Each round of four draws gives four distinct divisions, so no division repeats
				// before all have been used.
				for (int i = 0; i < 4; i++) Assert.True(seen.Add(randomer.GetRandomDivision()));
			}
			for (int i = 0; i < 8; i++) Assert.InRange(randomer.GetOrderedDivision(), 0, 3);
		}

		[Fact]
		public void SingletonKeepsOneInstanceAndCreatesOneWhenNoneIsFound() {
			Engine.Reset();
			SoundManager first = SoundManager.instance;
			Assert.Equal("SoundManager", first.gameObject.name);
			Assert.Same(first, SoundManager.instance);
			GameObject copy = new GameObject("copy");
			copy.AddComponent<SoundManager>();
			// After one frame the extra SoundManager has its whole GameObject destroyed, and the
			// first one stays the instance.
			Play.Frame();
			Assert.True(copy == null);
			Assert.Same(first, SoundManager.instance);
			Engine.Reset();
			GameObject placed = new GameObject("placed");
			placed.SetActive(false);
			SoundManager found = placed.AddComponent<SoundManager>();
			placed.SetActive(true);
			// A SoundManager already in the scene is returned as the instance rather than a new
			// one being made.
			Assert.Same(found, SoundManager.instance);
			Engine.Reset();
			GameObject scene = new GameObject("scene");
			scene.SetActive(false);
			scene.AddComponent<BaseGameLogic>();
			SoundManager readFirst = scene.AddComponent<SoundManager>();
			scene.SetActive(true);
			Play.Frame();
			// On an object that also carries a BaseGameLogic, the SoundManager survives the frame
			// and is the instance.
			Assert.True(scene != null);
			Assert.Same(readFirst, SoundManager.instance);
		}
	}
}
