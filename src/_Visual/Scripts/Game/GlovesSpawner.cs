/*
 * Runs a find-the-odd-glove round: gloves slide from spawn_Y to random screen positions as
 * matching pairs plus one unpaired glove, and clicking the unpaired one wins the round.
 * SpawnGloves builds each round from askSequence[step] and hooks every Glove's click to
 * Glove_OnGloveClick. A correct click starts doBackRoutine, whose particle effect calls
 * GlovesSpawner_ParticleSystemDone; that advances step and either schedules the next SpawnGloves
 * or ends the game. glovesOnScreen is rebuilt each round and shared by all of these methods.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Scripts.Interface;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class GlovesSpawner : MainGameScript
{
	[Header("References")]
	public LifeHUD lifeHud;
	public AudioClip goodFXClip;
	public AudioClip badFXClip;
	public AudioClip succesFXClip;
	public ParticleSystemCleaner gloveFXParticle;
	public Glove glovePrefab;
	public Transform[] screenPositions;

	[Header("Settings")]
	public int[] askSequence;
	public int asked;
	public float spawn_Y;
	public float val_X, val_Y;
	public float distance;
	public float time;
	public int step;

	TimeCalculator timeCalc;
	List<Glove> glovesOnScreen;
	private EduUtils.Sound.SoundManager sManager;
	private EduUtils.Sound.SoundClip goodFXSoundclip;
	private EduUtils.Sound.SoundClip badFXSoundclip;
	private EduUtils.Sound.SoundClip succesFXSoundclip;

	public void Start()
	{
		EduUtils.Sound.SoundManager.reset();

		sManager = EduUtils.Sound.SoundManager.getInstance();

		goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
		badFXSoundclip = sManager.addSound(badFXClip, "SFX");
		succesFXSoundclip = sManager.addSound(succesFXClip, "SFX");

		timeCalc = new TimeCalculator(distance, time);
		step = 0;
		SpawnGloves();
	}

	void SpawnGloves()
	{
		Randomizer glovesRandomizer = new Randomizer(glovePrefab.children);
		Randomizer posRandomizer = new Randomizer(screenPositions);
		glovesOnScreen = new List<Glove>();

		// Example: askSequence[step] = 5 gives pairs = 2, so two pairs plus the single glove added
		// on the last iteration, five in all; 6 also gives 2 pairs. Below 3, pairs is 0 and the
		// loop spawns nothing.
		int pairs = (askSequence[step] - 1) / 2;

		for (int i = 0; i < pairs; i++)
		{
			int randPos = posRandomizer.getRandom();
			// Each glove starts at spawn_Y on the same x as its screen position, so it travels
			// straight along y.
			Vector3 target = new Vector3(screenPositions[randPos].position.x, spawn_Y, 0);
			float time = timeCalc.calcTime(target, screenPositions[randPos].position);
			Glove g1 = Instantiate(glovePrefab, target, transform.rotation);
			g1.setCurrentChildIndex(glovesRandomizer.getRandom());
			g1.hasPair = true;
			g1.Move(screenPositions[randPos].position, time);

			int randPos2 = posRandomizer.getRandom();
			Vector3 target2 = new Vector3(screenPositions[randPos2].position.x, spawn_Y, 0);
			float time2 = timeCalc.calcTime(target2, screenPositions[randPos2].position);
			// g2 is cloned from g1 rather than from the prefab and gets no setCurrentChildIndex
			// call, so it starts with whatever child g1 shows.
			Glove g2 = Instantiate(g1, target2, transform.rotation);
			g2.hasPair = true;
			g2.Move(screenPositions[randPos2].position, time2);

			// Spawn x equals final x here, so the right-hand glove of the pair is mirrored; on
			// equal x, g1 is.
			if (g1.transform.position.x < g2.transform.position.x)
				g2.CurrentChild.GetComponent<SpriteRenderer>().flipX = true;
			else g1.CurrentChild.GetComponent<SpriteRenderer>().flipX = true;


			// Adds the single unpaired glove once, on the final iteration.
			if (i >= (pairs - 1))
			{
				int randPos3 = posRandomizer.getRandom();
				Vector3 target3 = new Vector3(screenPositions[randPos3].position.x, spawn_Y, 0);
				float time3 = timeCalc.calcTime(target3, screenPositions[randPos3].position);
				Glove g3 = Instantiate(glovePrefab, target3, transform.rotation);
				g3.setCurrentChildIndex(glovesRandomizer.getRandom());
				g3.hasPair = false;
				g3.Move(screenPositions[randPos3].position, time3);
			}
		}

		// Gathers the round's gloves by scanning the scene for active Glove objects, not from the
		// instances made above.
		glovesOnScreen.AddRange(FindObjectsOfType<Glove>());
		foreach (Glove gl in glovesOnScreen)
			gl.OnGloveClick += Glove_OnGloveClick;

		sManager.CleanUp();
	}

	void Glove_OnGloveClick(Glove target)
	{
		// The unpaired glove is the answer, and every glove is locked before the routine starts; a
		// paired glove only disables itself and costs a life, or just plays the sound without
		// lifeHud.
		if (!target.hasPair)
		{
			goodFXSoundclip.Play();

			target.canClick = false;

			foreach (Glove g in glovesOnScreen)
			{
				g.canClick = false;
			}

			StartCoroutine(doBackRoutine(target));
		}
		else
		{
			target.canClick = false;
			badFXSoundclip.Play();
			if (lifeHud != null)
				if (lifeHud.decreaseLifes() <= 0)
				{
					Debug.Log("END GAME BAD!");
					die(0);
				}
		}
	}

	IEnumerator doBackRoutine(Glove target)
	{
		// Sends every other glove back to its StartPosition, starting one per frame, before the
		// winner plays out.
		foreach (Glove g in glovesOnScreen)
		{
			if (g != target)
			{
				float t = timeCalc.calcTime(g.transform.position, g.StartPosition);
				g.MoveBack(t);
				yield return new WaitForEndOfFrame();
			}
		}

		yield return new WaitForSeconds(1.5f);
		float moveToX = 2.5f;
		float spawnX = 12f;

		// A mirrored copy of the winning glove enters from x = 12 to 2.5 while the original slides
		// to -2.5; adding it to glovesOnScreen makes it fade with the rest.
		Glove singleOne = Instantiate(target, new Vector3(spawnX, 0, 0), transform.rotation);
		glovesOnScreen.Add(singleOne);
		singleOne.canClick = false;

		singleOne.CurrentChild.GetComponent<SpriteRenderer>().flipX = true;

		singleOne.transform.DOMoveX(moveToX, 0.75f).SetEase(Ease.InBack).OnComplete(() =>
		{
			succesFXSoundclip.Play();

			Instantiate(gloveFXParticle, Vector3.zero, transform.rotation).ParticleSystemDone += GlovesSpawner_ParticleSystemDone;
		});

		target.transform.DOMove(new Vector3(-moveToX, 0, 0), 0.5f).SetEase(Ease.InBack);
	}

	private void GlovesSpawner_ParticleSystemDone(ParticleSystemEvent target)
	{
		foreach (Glove gl in glovesOnScreen)
			gl.DoGloveFade();

		// The game ends once step passes the last askSequence entry; Invoke finds SpawnGloves by
		// name, so renaming that method breaks the next round.
		step++;
		if (step >= askSequence.Length)
		{
			Debug.Log("END GAME!");
			die(1);
		}
		else Invoke("SpawnGloves", 1f);
	}
}
