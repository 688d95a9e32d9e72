/*
 * Drives a match-two chain game: Update spawns a ZumaObject at spawnpoint every rate seconds, and
 * clicking an object that matches a neighbour sends both into the next two fir slots. Spawns are
 * kept in spawnedZumaObjects in creation order, and ZumaObject reads that list through the static
 * instance. A wrong click costs a life; the game ends well when no slot is left and badly when
 * lives reach zero.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using Scripts.Interface;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.GameUtil;
public class ZumaGameController : MainGameScript
{
	public AudioClip goodFXClip;
	public AudioClip badFXClip;

	public List<ZumaObject> spawnedZumaObjects = new List<ZumaObject>();
	public int nextGood = 2;

	public LifeHUD lifeHud;

	public ParticleSystemCleaner starsFX;
	public ParticleSystemCleaner poofFX;

	public ObjectSequence[] firObjects;

	public ZumaObject zumaObjectPrefab;

	public static ZumaGameController instance;
	public Transform spawnpoint;
	public float timer;
	public float rate;

	public bool IsFinished = false;

	Randomizer zumaObjectRandom;

	int firIndex = 0;
	int prevIndex;

	bool gameDone;
	SoundClip goodFXSoundClip;
	SoundClip badFXSoundClip;
	int count;

	public void Awake()
	{
		SoundManager.reset();

		// SoundManager.reset runs before the clips are registered, and instance is set in Awake so
		// it exists before any ZumaObject click reads it.
		goodFXSoundClip = SoundManager.getInstance().addSound(goodFXClip, "SFX");
		badFXSoundClip = SoundManager.getInstance().addSound(badFXClip, "SFX");

		instance = this;
	}

	public void Start()
	{

		zumaObjectRandom = new Randomizer(zumaObjectPrefab.children);

	}

	public void Update()
	{
		if (IsFinished)
			return;

		timer -= Time.deltaTime;
		if (timer <= 0)
		{
			SpawnZumaObject();
			timer = rate;
		}
	}

	void SpawnZumaObject()
	{
		//check if the non repeating sequence is full, then do a reset
		if (!zumaObjectRandom.randomRule.hasNumbersLeft())
			zumaObjectRandom.randomRule.Reset();


		//spawn
		ZumaObject spawnedZumaObject;

		// Spawns only while some fir slot is inactive and firIndex + 1 is below firObjects.Length
		// - 1; otherwise the game ends.
		if (!firFull() && firIndex + 1 < firObjects.Length - 1)
		{
			spawnedZumaObject = Instantiate(zumaObjectPrefab, spawnpoint.position, transform.rotation);
			// With nextGood 2, spawns one and two draw fresh children and raise count to 2; spawn
			// three repeats prevIndex and resets count, giving a matching neighbour. nextGood then
			// becomes 2, 3 or 4, because integer Random.Range excludes 5.
			if(count == nextGood)
			{
			    count = 0;
				spawnedZumaObject.setCurrentChildIndex(prevIndex); 
				nextGood = Random.Range(2, 5);
			}
			else
			{
			prevIndex = zumaObjectRandom.getRandom();
			spawnedZumaObject.setCurrentChildIndex(prevIndex);
			   count++;
			}

			spawnedZumaObjects.Add(spawnedZumaObject);

			spawnedZumaObject.OnObjectClick += SpawnedZumaObject_OnObjectClick;
			spawnedZumaObject.OnBad += SpawnedZumaObject_OnBad;

		}
		else
		{
			//there is no empy fir
			if (gameDone)
				return;

			// Update keeps calling here every rate seconds after the end, so gameDone makes the
			// ending run once.
			gameDone = true;

			//play end game animation
			Debug.Log("END GAME GOOD!");

			ZumaObject[] os = FindObjectsOfType<ZumaObject>();

			foreach(ZumaObject zo in os)
			{
				Instantiate(starsFX, zo.transform.position, transform.rotation);
				// Each object is removed after a random delay in [0, 1] s, and waitForCompletion
				// polls until none are left.
				Destroy(zo.gameObject, Random.value);
			}
			StartCoroutine(waitForCompletion());
		}



	}

	IEnumerator waitForCompletion()
	{
		while (FindObjectsOfType<ZumaObject>().Length != 0)
			yield return new WaitForEndOfFrame();
		
		yield return new WaitForSeconds(1);
		die(1);
		
	}

	void SpawnedZumaObject_OnBad(ZumaObject target)
	{
		if (lifeHud != null)
		{
			//destroy this target
			Destroy(target.gameObject);
			// target.transform is still usable here because Destroy takes effect at the end of the
			// frame.
			Instantiate(poofFX, target.transform.position, transform.rotation);
			if (lifeHud.decreaseLifes() <= 0)
				{
					Debug.Log("END GAME BAD!");
					//kill all tweenings
					DOTween.KillAll();
					die(0);
				}
		}
		
			badFXSoundClip.Play();
	}

	void SpawnedZumaObject_OnObjectClick(ZumaObject target, ZumaObject secondTarget)
	{

		// With no pair of slots left, input capture is switched off and nothing moves.
		if (firIndex + 1 >= firObjects.Length - 1)
		{
			//someone cheated!
			MouseEventProccessor.Instance.captureEvents = false;
			return;
		}
		else
		{

			target.transform.DOMove(firObjects[firIndex].transform.position, 0.5f);

			target.CurrentChild.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
			secondTarget.CurrentChild.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
			secondTarget.transform.DOMove(firObjects[firIndex + 1].transform.position, 0.5f);
			target.transform.DOScale(0.5f, 0.5f);

			// Only this second tween's completion finishes the move: both sources are destroyed,
			// both slots take target's child index, and firIndex advances to the next pair.
			secondTarget.transform.DOScale(0.5f, 0.5f).OnComplete(() =>
			{
				Destroy(target.gameObject);
				Destroy(secondTarget.gameObject);

				//set current child
				firObjects[firIndex].gameObject.SetActive(true);
				firObjects[firIndex + 1].gameObject.SetActive(true);

				firObjects[firIndex].setCurrentChildIndex(target.CurrentChildIndex);
				firObjects[firIndex + 1].setCurrentChildIndex(target.CurrentChildIndex);

				//spawn fx
				Instantiate(starsFX, firObjects[firIndex].transform.position, transform.rotation);
				Instantiate(starsFX, firObjects[firIndex + 1].transform.position, transform.rotation);

				firIndex += 2;

				goodFXSoundClip.Play();
			});
		}

		
	}

	/// <summary>
	/// Stops entries atIndex down to 0, the older spawns; atIndex must be below
	/// spawnedZumaObjects.Count, and a negative value stops nothing.
	/// </summary>
	public void StopFrontTargetToMove(int atIndex)
	{
		//get every spawned zuma target, -1 current target and stop every target moving, do the movement
		for (int i = atIndex; i >= 0; i--)
			spawnedZumaObjects[i].isMoving = false;
	
	}
	

	/// <summary>
	/// True only when every slot GameObject is active; an empty firObjects counts as full.
	/// </summary>
	bool firFull()
	{
		foreach(ObjectSequence s in firObjects)
		{
			if (!s.gameObject.activeSelf)
				return false;
		}

		return true;
	}
}
