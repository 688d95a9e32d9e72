/*
 * Checks the shared EduUtils helpers: Randomizer and its rules, ObjectSequence on an inactive
 * template and its copy, SoundManager layers, mouse events on overlapping colliders, and
 * ParticleSystemCleaner. Scene tests call Driver.NewScene, build their objects, call Driver.Load,
 * and only then act, moving time on with Driver.Run or Driver.Step.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class EduUtilsTests
{
	/// <summary>
	/// Each of the n draws passes the same block flag to getRandom.
	/// </summary>
	static List<int> Draw(Randomizer r, int n, bool block = true) => Enumerable.Range(0, n).Select(_ => r.getRandom(block)).ToList();

	[Fact]
	public void RandomizerGivesEachNumberOnceUntilResetAndNeverABlockedOne()
	{
		var r = new Randomizer(2, 6);
		// Range 2 to 6 yields 2, 3, 4 and 5 once each, so the upper bound is excluded.
		Assert.Equal(new[] { 2, 3, 4, 5 }, Draw(r, 4).OrderBy(n => n));
		Assert.False(r.randomRule.hasNumbersLeft());
		r.randomRule.Reset();
		// After Reset, a blocked 3 leaves three numbers, and the last one drawn becomes the new
		// last block.
		r.randomRule.addBlock(3);
		List<int> again = Draw(r, 3);
		Assert.Equal(new[] { 2, 4, 5 }, again.OrderBy(n => n));
		Assert.Equal(again.Last(), r.randomRule.getLastBlock());
	}

	[Fact]
	public void RandomizerWithoutBlockingAndSemiRandomNeverRunOut()
	{
		var free = new Randomizer(new int[3], false);
		free.randomRule.addBlock(0);
		// With blocking off, 30 draws never give the blocked 0 and never use the rule up.
		List<int> given = Draw(free, 30, false);
		Assert.DoesNotContain(0, given);
		Assert.True(free.randomRule.hasNumbersLeft());
		Assert.Equal(given.Last(), free.randomRule.getLastBlock());

		Randomizer semi = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(new int[2]);
		List<int> row = Draw(semi, 30);
		Assert.True(semi.randomRule.hasNumbersLeft());
		// Zip pairs each draw with the next, so SemiRandom must never give the same number twice
		// in a row.
		Assert.All(row.Zip(row.Skip(1)), p => Assert.NotEqual(p.First, p.Second));
	}

	static ObjectSequence Sequence(Transform parent = null)
	{
		ObjectSequence s = new GameObject("seq").AddComponent<ObjectSequence>();
		s.transform.SetParent(parent);
		foreach (string n in new[] { "a", "b", "c" }) new GameObject(n).transform.SetParent(s.transform);
		return s;
	}

	[Fact]
	public void ObjectSequenceShowsOneChildAndItsCopyKeepsIt()
	{
		Driver.NewScene();
		var holder = new GameObject("prefabs");
		// Placing the sequence under an inactive holder makes it a template whose Awake never
		// runs, which ObjectSequence does not need.
		holder.SetActive(false);
		ObjectSequence prefab = Sequence(holder.transform);
		Driver.Load();
		prefab.setCurrentChildIndex(2);
		Assert.Equal(new[] { false, false, true }, prefab.children.Select(c => c.activeSelf));
		// The copy has no parent, so it is active in the hierarchy. It keeps index 2 and the
		// active flags of its children.
		ObjectSequence copy = Object.Instantiate(prefab);
		Assert.Equal(2, copy.CurrentChildIndex);
		Assert.Equal("c", copy.CurrentChild.name);
		copy.setCurrentChildIndex(0);
		Assert.Same(copy.children[0].transform, copy.GetCurrentSavedComponent<Transform>());
		Assert.True(copy.CurrentChild.activeInHierarchy);
		Assert.False(copy.GetSavedComponentAt<Transform>(2).gameObject.activeSelf);
	}

	[Fact]
	public void SoundManagerFindsSoundsByLayerAndStopsThemOnCleanUp()
	{
		Driver.NewScene();
		Driver.Load();
		SoundManager.reset();
		SoundManager m = SoundManager.getInstance();
		// 1000 samples at 1000 Hz last one second. The cat clip's 500 samples last half a second,
		// so it has stopped after 0.6 s.
		SoundClip sfx = m.addSound(AudioClip.Create("ding", 1000, 1, 1000, false), "SFX");
		m.addSounds(new[] { AudioClip.Create("cat", 500, 1, 1000, false) }, "VOICE");
		SoundClip cat = m.getLayerByName("VOICE").getSoundByName("cat");
		Assert.Null(m.getLayerByName("SFX").getSoundByName("cat"));
		m.Play(cat);
		Assert.True(m.IsPlaying(cat));
		Driver.Run(0.6f);
		Assert.False(m.IsPlaying(cat));
		sfx.Play();
		m.CleanUp();
		Assert.False(m.IsPlaying(sfx));
	}

	[Fact]
	public void MouseEventsGoToTheTopmostObject()
	{
		Driver.NewScene();
		// Camera.main finds only a camera tagged MainCamera.
		new GameObject("cam") { tag = "MainCamera" }.AddComponent<Camera>();
		var events = new List<string>();
		GameObject Button(string name, int order)
		{
			var g = new GameObject(name);
			g.AddComponent<BoxCollider2D>();
			g.AddComponent<SpriteRenderer>().sortingOrder = order;
			g.AddComponent<MouseEventSystem>().MouseEvent += (t, e) => events.Add(t.name + " " + e);
			return g;
		}
		// Both default 1-unit colliders cover x = 0.2. The one with the higher sortingOrder must
		// get the events, and it gets all three: DOWN, UP and CLICK.
		Button("low", 0);
		Button("high", 1).transform.position = new Vector3(0.5f, 0);
		Driver.Load();
		Vector3 Screen(float x) => Camera.main.WorldToScreenPoint(new Vector3(x, 0));
		Driver.Click(Screen(0.2f));
		Assert.Equal(new[] { "high DOWN", "high UP", "high CLICK" }, events);

		events.Clear();
		MouseEventProccessor.Instance.captureMouseMouveEvents = true;
		// -0.4 lies only on low and 0.8 only on high, so moving between them exits one and enters
		// the other.
		Input.mousePosition = Screen(-0.4f);
		Driver.Step();
		Input.mousePosition = Screen(0.8f);
		Driver.Step();
		Assert.Equal(new[] { "low ENTER", "low EXIT", "high ENTER" }, events);

		events.Clear();
		MouseEventProccessor.Instance.captureEvents = false;
		Driver.Click(Screen(0.2f));
		Assert.Empty(events);
	}

	[Fact]
	public void ParticleSystemCleanerTellsOnceWhenDoneAndGoes()
	{
		Driver.NewScene();
		var g = new GameObject("stars");
		// With a 0.5 s duration the system is still alive at 0.3 s and finished by 1.3 s. Unity's
		// == treats the destroyed object as null.
		g.AddComponent<ParticleSystem>().duration = 0.5f;
		int done = 0;
		g.AddComponent<ParticleSystemCleaner>().ParticleSystemDone += _ => done++;
		Driver.Load();
		Driver.Run(0.3f);
		Assert.Equal(0, done);
		Driver.Run(1);
		Assert.Equal(1, done);
		Assert.True(g == null);
	}
}
