/*
 * Runs a sorting game. Each round spawns a C_Sequence showing one item and speaks its voice clip,
 * and the player clicks either c_letter or trash. The sequence's child index gives the correct
 * side: 0 for the letter, 1 for the trash. A right answer animates the item into its target, and
 * the OnDestroyEvent from SelfDestroy advances the counter and spawns the next item until toAsk is
 * reached. Wrong answers cost lives from lifeHud and end the game at zero. canClick is cleared on
 * a right answer and set again when the next sequence reports OnReady.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;
using Scripts.Interface;
using DG.Tweening;
using EduUtils.Events;
using UnityEngine.UI;
using System.Collections;
using EduUtils.Common;
using EduUtils.Input;
using EduUtils.Sound;
using UnityEngine.EventSystems;

public class C_SequenceGame : MainGameScript
{

    public LifeHUD lifeHud;
    public AudioClip[] clips;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public int toAsk;
    [ReadOnly] public int asked;
    public ParticleSystemCleaner poofFX;
    public ParticleSystemCleaner starsFX;
    public ObjectSequence bubuHead;
    public GameObject relistenButton;
    public ScalingBar _bar;
    public GameObject c_letter;
    public GameObject trash;

    public C_Sequence objectSequencePrefab;

    public float SCREEN_Y;
    public float LETTER_X;
    public float duration;
    public Ease barScaleType = Ease.Linear;
    public float barScaleDuration;

    private string playingSoundName = "";
    private Randomizer typeRandomnes;
    private Randomizer goodObjectRandomnes;
    private Randomizer badObjectRandomnes;
    private C_Sequence spawnedSequence;
    private SoundClip goodFXSoundclip;
    private SoundClip badFXSounclip;
    private SoundManager sManager;
    private GameObject lastTarget;

    public bool canClick = true;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSounclip = sManager.addSound(badFXClip, "SFX");
        sManager.addSounds(clips, "VOICE");

        // typeRandomnes picks group 0 or 1 from the prefab's children, and the other two
        // randomizers pick items within each group.
        typeRandomnes = new Randomizer(objectSequencePrefab.children, false);
        goodObjectRandomnes = new Randomizer(objectSequencePrefab.children[0].GetComponent<ObjectSequence>().children, false);
        badObjectRandomnes = new Randomizer(objectSequencePrefab.children[1].GetComponent<ObjectSequence>().children, false);


        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += OnRelistenClick;
        c_letter.AddComponent<MouseEventSystem>().MouseEvent += OnLetterClick;
        trash.AddComponent<MouseEventSystem>().MouseEvent += OnTrashClick;
        SpawnSequence();
    }

    private void OnTrashClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (canClick)
                Check(1, target);
        }
    }

    private void OnLetterClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (canClick)
                Check(0, target);
        }
    }

    private void OnRelistenClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            // The current voice clip is replayed only if it is not already playing, so repeated
            // clicks do not stack.
            if (!sManager.IsPlaying(sManager.getLayerByName("VOICE").getSoundByName(playingSoundName)))
            {
                sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(playingSoundName));
            }
        }
    }

    public void SpawnSequence()
    {
        // Once every group has been drawn the type rule is reset, so groups keep cycling for any
        // toAsk.
        if (!typeRandomnes.randomRule.hasNumbersLeft())
        {
            typeRandomnes.randomRule.Reset();
        }

        _bar.precentage = 100f;
        spawnedSequence = Instantiate(objectSequencePrefab);
        spawnedSequence.setCurrentChildIndex(typeRandomnes.getRandom(false));
        ObjectSequence container = spawnedSequence.CurrentChild.GetComponent<ObjectSequence>();
        // If getLastBlock on the type rule returns 0, the item comes from the group-0 randomizer;
        // any other value uses the group-1 randomizer.
        container.setCurrentChildIndex(typeRandomnes.randomRule.getLastBlock() == 0 ? goodObjectRandomnes.getRandom(false) : badObjectRandomnes.getRandom(false));

        spawnedSequence.sequenceState = C_Sequence.State.IDLE;
        spawnedSequence.Move(-1.45f, SCREEN_Y, duration, Ease.OutExpo, false);
        spawnedSequence.OnDestroyEvent += ObjectSequence_OnDestroyEvent;
        spawnedSequence.OnReady += SpawnedSequence_OnReady;

        // The voice clip is looked up by the chosen item's object name, so item names must match
        // clip names in the VOICE layer.
        playingSoundName = container.CurrentChild.name;
        sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(playingSoundName));

        // Clearing lastTarget gives each new item a fresh wrong-click penalty.
        lastTarget = null;

        bubuHead.setCurrentChildIndex(0);
    }

    private void SpawnedSequence_OnReady()
    {
        canClick = true;
    }

    private void Check(int side, GameObject target)
    {
        // side is 0 for c_letter and 1 for trash, so a sequence showing child 1 must go to the
        // trash.
        if (spawnedSequence.CurrentChildIndex == side)
        {
            bubuHead.setCurrentChildIndex(1);
            canClick = false;
            Instantiate(starsFX, Vector3.zero, Quaternion.identity);
            goodFXSoundclip.Play();
            // Letter answers fly to c_letter and are destroyed with animLetter true, which plays
            // the letter tween. Trash answers jump into the trash and skip it.
            if (side == 0)
            {
                spawnedSequence.transform.DOScale(.1f, 1f);
                spawnedSequence.transform.DOMove(c_letter.transform.position, 0.5f).OnComplete(() =>
                {
                    spawnedSequence.transform.DOKill();
                    spawnedSequence.SelfDestroy(true, false);
                });
            }
            else
            {
                spawnedSequence.transform.DOScale(.1f, 1f);
                spawnedSequence.transform.DOJump(trash.transform.position, 5, 1, 1f).OnComplete(() =>
                {
                    spawnedSequence.transform.DOKill();
                    spawnedSequence.SelfDestroy(false, false);
                });
            }
            return;
        }
        else
        {
            if (lifeHud != null)
            {

                // A repeated wrong click on the same target returns early, so clicking the wrong
                // bin three times removes only one life and plays the bad sound only once.
                if (lastTarget != null)
                {
                    if (lastTarget == target)
                    {
                        return;
                    }
                }
                bubuHead.setCurrentChildIndex(2);
                if (lifeHud.decreaseLifes() <= 0)
                {
                    DOTween.KillAll();
                    Debug.Log("END GAME BAD!");
                    die(0);
                }
            }
            lastTarget = target;
            badFXSounclip.Play();

        }
    }

    private void ObjectSequence_OnDestroyEvent(bool animLetter)
    {
        if (animLetter)
        {
            Debug.Log("Do letter animation");
            c_letter.GetComponent<DOTweenAnimation>().DORewind();
            c_letter.GetComponent<DOTweenAnimation>().DOPlay();
            Instantiate(starsFX, c_letter.transform.position, Quaternion.identity);
            goodFXSoundclip.Play();
        }
        // With toAsk 10, the tenth destroyed item kills all tweens and starts the end coroutine
        // instead of spawning another.
        asked++;
        if (asked >= toAsk)
        {
            DOTween.KillAll();
            Debug.Log("END GAME GOOD!");
            StartCoroutine(die());

        }
        else
        {
            SpawnSequence();
        }
    }
    /// <summary>
    /// Waits a quarter second, removes any C_Sequence objects still in the scene, then calls the
    /// die(int) overload with 1 to end the game as a win.
    /// </summary>
    IEnumerator die()
    {
        yield return new WaitForSeconds(.25f);
        C_Sequence[] _objects = FindObjectsOfType<C_Sequence>();
        if (_objects.Length != 0)
        {


            foreach (C_Sequence c in _objects)
            {
                Destroy(c.gameObject);
            }
        }
        die(1);
    }
}
