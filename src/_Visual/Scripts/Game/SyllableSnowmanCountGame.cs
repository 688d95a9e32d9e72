/*
 * Runs a syllable-count game: a board slides in with a random picture, its voice clip plays, and
 * the player clicks the snowman whose position matches the picture's group. Spawn picks the group
 * and then the picture; a click makes the snowman jump, and Snowman_OnActionComplete judges the
 * answer when it lands. On a correct answer, the end of the stars effect sends the board back, and
 * the board's OnDone calls Spawn again until asked reaches toAsk.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using Scripts.Interface;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class SyllableSnowmanCountGame : MainGameScript
{
	public LifeHUD lifeHud;
	public AudioClip[] clips;
	public AudioClip goodFXClip;
	public AudioClip badFXClip;
	public AudioClip jumpFXClip;
	public ParticleSystemCleaner starsFX;
	public GameObject relistenButton;
	public Snowman[] snowmans;
	public ObjectBoardController boardPrefab;
	public int toAsk;
	[ReadOnly]
	public int asked;
	public int groupsCount = 2;
	public List<GroupDefinition> groups;

	Randomizer[] groupRandomizers;
	Randomizer boardObjectRandomizer;

	ObjectBoardController board;
	bool canClick;

	private string playingSongName = "";
	private EduUtils.Sound.SoundManager sManager;
	private EduUtils.Sound.SoundClip goodFXSoundclip;
	private EduUtils.Sound.SoundClip badFXSounclip;
	private EduUtils.Sound.SoundClip jumpFXSoundclip;

	public void Start()
	{
		EduUtils.Sound.SoundManager.reset();

		sManager = EduUtils.Sound.SoundManager.getInstance();

		goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
		badFXSounclip = sManager.addSound(badFXClip, "SFX");
		jumpFXSoundclip = sManager.addSound(jumpFXClip, "SFX");

		sManager.addSounds(clips, "VOICE");

		// Each board takes one draw here to pick a group number; Snowman_OnActionComplete reads
		// the same randomRule back to find the right snowman.
		boardObjectRandomizer = new Randomizer(0, groupsCount);
		groupRandomizers = new Randomizer[groups.Count];

		for (int i = 0; i < groupRandomizers.Length; i++)
		{
			int[] g = groups[i].group;

			// Only the first two entries of each group are read, as the bounds of its
			// picture-index range, so every group needs at least two.
			groupRandomizers[i] = new Randomizer(g[0], g[1]);
		}

		//create event system on snowmans
		foreach (Snowman s in snowmans)
		{
			s.gameObject.AddComponent<SnowmanMouseEventSystem>().MouseEvent += OnSnowmanClick;
			s.OnActionComplete += Snowman_OnActionComplete;
		}

		relistenButton.AddComponent<MouseEventSystem>().MouseEvent += OnRelistenClick;

		Spawn();

	}

	private void OnRelistenClick(GameObject target, EduUtils.Events.MouseEventType type)
	{
		// Replays the current board's clip only on a click, while answers are accepted and the
		// clip is not already playing.
		if (type == EduUtils.Events.MouseEventType.CLICK && canClick && !sManager.IsPlaying(sManager.getLayerByName("VOICE").getSoundByName(playingSongName)))
			sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(playingSongName));
	}

	void Snowman_OnActionComplete(Snowman target)
	{
		// A jump can land after die has run, so late completions are ignored.
		if (gameIsDead)
			return;

		//if the correct snowman reach the end then do something
		if (Array.IndexOf(snowmans, target) == boardObjectRandomizer.randomRule.getLastBlock())
		{
			// Correct when the snowman's index in snowmans equals the group drawn for this board,
			// so the array order must follow the groups order.
			goodFXSoundclip.Play();

			// Clicks stay off until the next board raises Ready.
			canClick = false;
			asked++;
			Instantiate(starsFX, Vector3.zero, Quaternion.identity).ParticleSystemDone += SyllableSnowmanCountGame_ParticleSystemDone;

		}
		else
		{
			//make the snowman - interactable = false 
			target.interactable = false;

			//bad snowman
			target.gameObject.AddComponent<_2dxFX_GrayScale>();

			// A wrong snowman stays grayed and unclickable until the next Spawn; without lifeHud
			// only the sound plays.
			if (lifeHud != null)
				if (lifeHud.decreaseLifes() <= 0)
				{
					Debug.Log("END GAME BAD!");
					die(0);
				}
			badFXSounclip.Play();

		}
	}

	private void SyllableSnowmanCountGame_ParticleSystemDone(ParticleSystemEvent target)
	{
		//do the boardObject.pyrgos thing
		board.DoBackward();
	}

	void OnSnowmanClick(Snowman target, EduUtils.Events.MouseEventType type)
	{

		//do the jump and scale animation
		if (type == EduUtils.Events.MouseEventType.CLICK && canClick)
		{
			if (target.inTransition || !target.interactable)
				return;

			  jumpFXSoundclip.Play();

				target.Activate();
		} 

	}

	void Spawn()
	{

		if (asked >= toAsk)
		{
			Debug.Log("END GAME GOOD!");
			die(1);
		}
		else
		{
			//check if the non repeating sequence is full, then do a reset
			if (!boardObjectRandomizer.randomRule.hasNumbersLeft())
				boardObjectRandomizer.randomRule.Reset();

			//spawn the board object
			board = Instantiate(boardPrefab);

			// Each board's OnDone chains straight into the next Spawn, and Ready reopens clicks
			// once the board has slid in.
			board.OnDone += Spawn;
			board.Ready += Board_Ready;

			//randomize the object sequence
			board.setCurrentChildIndex(groupRandomizers[boardObjectRandomizer.getRandom()].getRandom());

			//re-allow the snowmans clicks and remove grayscale effect
			foreach (Snowman s in snowmans)
			{
				s.interactable = true;
				if (s.GetComponent<_2dxFX_GrayScale>())
					Destroy(s.GetComponent<_2dxFX_GrayScale>());
					
					
			}

			// Voice clips are looked up by the chosen child's GameObject name, so clip names must
			// match child names.
			playingSongName = board.CurrentChild.name;
			sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(playingSongName));

		}




	}

	void Board_Ready()
	{
		canClick = true;
	}
}
