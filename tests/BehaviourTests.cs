using System;
using UnityEngine;
using Xunit;

// The small behaviours no script names, and the storage plug-in's samples, where the set-ups place them.
public class BehaviourTests
{
	static void Near(float expected, float actual, float within = 0.001f)
	{
		Assert.True(Mathf.Abs(expected - actual) <= within, "expected " + expected + ", got " + actual);
	}

	// The one mesh shown; fails unless exactly one is.
	static int Shown(DisplayMeshSwapper swapper)
	{
		Assert.Single(swapper.mesh, m => m.activeSelf);
		return Array.FindIndex(swapper.mesh, m => m.activeSelf);
	}

	[Fact]
	public void MenuMarksArePinnedToTheAnchorAndMeshesShowInTurn()
	{
		using (Sitting s = new Sitting())
		{
			MenuTests.Enter(s);
			s.Host.Frame();
			Anchor anchor = Sitting.Find("Anchor").GetComponent<Anchor>();
			float width = anchor.BotRight.x - anchor.TopLeft.x;
			DisplayMeshSwapper swapper = Sitting.Find("Meshes").GetComponent<DisplayMeshSwapper>();
			// The index steps before the first toggle: the second mesh shows first.
			Assert.Equal(1, Shown(swapper));

			// _top 1, _left -1: the top right corner, plus the offset (-0.5, -0.5).
			Transform corner = Sitting.Find("Corner").transform;
			Near(anchor.BotRight.x - 0.5f, corner.position.x);
			Near(anchor.TopLeft.y - 0.5f, corner.position.y);
			// _top -1, _left 1: the bottom left, on the next pass (once a second).
			AutoAnchor pin = corner.GetComponent<AutoAnchor>();
			pin._top = -1;
			pin._left = 1;
			Assert.True(s.Until(() => Mathf.Abs(corner.position.x - (anchor.TopLeft.x - 0.5f)) < 0.001f, 3));
			Near(anchor.BotRight.y - 0.5f, corner.position.y);
			// _top 0, _left -1: the right edge, keeping its height.
			pin._top = 0;
			pin._left = -1;
			Assert.True(s.Until(() => Mathf.Abs(corner.position.x - (anchor.BotRight.x - 0.5f)) < 0.001f, 3));
			Near(anchor.BotRight.y - 0.5f, corner.position.y);

			// Columns a sixth of the width apart, the first _offLeft percent of the width in from the left.
			HorizontalAligner aligner = Sitting.Find("Columns").GetComponent<HorizontalAligner>();
			aligner._offLeft = 10;
			s.Host.Frame();
			for (int i = 0; i < aligner._obj.Length; i++)
				Near(anchor.TopLeft.x + width / 10 + width / 6 * i, aligner._obj[i].transform.position.x);

			// Then the next mesh every interval (0.5 s), round the three.
			int first = Shown(swapper);
			Assert.True(s.Until(() => Shown(swapper) != first, 2));
			float at = Time.time;
			int next = Shown(swapper);
			Assert.Equal((first + 1) % 3, next);
			Assert.True(s.Until(() => Shown(swapper) != next, 2));
			Assert.Equal((next + 1) % 3, Shown(swapper));
			Near(0.5f, Time.time - at, 0.02f);
		}
	}

	[Fact]
	public void TestLoadingLoadsExampleAfterAThirdOfASecondAndComesThrough()
	{
		using (Sitting s = new Sitting())
		{
			s.Host.Run("load TestLoading");
			Assert.Equal("TestLoading", Application.loadedLevelName);
			GameObject loader = Sitting.Find("TestLoading");
			float at = Time.time;
			Assert.True(s.Until(() => Application.loadedLevelName == "Example", 2));
			Near(0.3f, Time.time - at, 2 / 60f);
			Assert.True(loader != null && loader.activeSelf);
			Assert.Single(Kit.Roots, t => t.name == "TestLoading");
			// Only once; meanwhile the sample grows on its pulse.
			GameObject sample = Sitting.Find("Coroutines"), scaled = Sitting.Find("ScaleObject");
			s.Run("wait 1");
			Assert.True(sample != null);
			Assert.True(scaled.transform.localScale.x > 1);
		}
	}
}
