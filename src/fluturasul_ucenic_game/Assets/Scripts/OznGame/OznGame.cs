/*
 * Runs rounds in which the player must pick every copy of one Ozn kind among instances spawned at
 * points. OznSpawn fills each point, and Ozn_OnOznClick collects right picks and takes a life for
 * wrong ones. Once oznCount right picks are collected, the rest are destroyed and oznGoodCoroutine
 * clears the collected ones before spawning the next round. The game is won after toAsk rounds and
 * lost when the life HUD reaches zero. canClick blocks input from a round's completion until the
 * next spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Common;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Events;

public class OznGame : Scripts.Interface.MainGameScript
{
    [Header("References")]
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public AudioClip clickFXClip;
    public LifeHUD lifeHud;
    public ParticleSystemCleaner oznDestroyFX;
    public ParticleSystemCleaner oznGoodFX;

    public Transform[] points;
    public Ozn oznPrefab;
    
    [Header("Settings")]
    public float destroyDelay = 0.5f;

    public int toAsk;
    [ReadOnly]
    public int asked;

    private Randomizer oznRandomnes;
    private Randomizer oznGoodRandomnes;
    private List<Ozn> collectedOzn;
    /// <summary>
    /// Copies of the good kind placed each round, and also the number of picks needed to finish it.
    /// points must have at least this many entries.
    /// </summary>
    private const int oznCount = 5;
    private int goodOznIndex = -1;
    private List<int> oznIndexes;
    private Ozn lastTargetOzn;
    private SoundManager sManager;
    private SoundClip goodFXSoundclip;
    private SoundClip badFXSoundclip;
    private SoundClip clickFXSoundclip;
    private bool canClick = true;

    public void Awake()
    {
        SoundManager.reset(); //reset any sound managers in the game
        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");
        clickFXSoundclip = sManager.addSound(clickFXClip, "SFX");

        // Draws the good kind for each round across the whole game, separately from the per-round
        // filler randomizer.
        oznGoodRandomnes = new Randomizer(oznPrefab.children);
        OznSpawn();
    }

    private void OznSpawn()
    {
        oznIndexes = new List<int>();
        oznRandomnes = new Randomizer(oznPrefab.children);
        goodOznIndex = oznGoodRandomnes.getRandom();
        // Blocking the good index keeps filler picks from duplicating the good kind.
        oznRandomnes.randomRule.addBlock(goodOznIndex);
        collectedOzn = new List<Ozn>();
        for (int i = 0; i < points.Length; i++)
        {
            // When the fillers run out, the pool is refilled and the good index is blocked again,
            // so fillers may repeat but never equal it.
            if (!oznRandomnes.randomRule.hasNumbersLeft())
            {
                oznRandomnes.randomRule.Reset();
                oznRandomnes.randomRule.addBlock(goodOznIndex);
            }
            // The first oznCount slots take the good kind and the rest take fillers, and the
            // shuffle scatters them. With 8 points, 5 are good and 3 are fillers.
            oznIndexes.Add((i < oznCount) ? goodOznIndex : oznRandomnes.getRandom());
        }
        ArrayUtils.randomizeList(ref oznIndexes);
        for (int i = 0; i < points.Length; i++)
        {
            Ozn o = Instantiate(oznPrefab, points[i].position, Quaternion.identity);
            o.setCurrentChildIndex(oznIndexes[i]);
            o.OnOznClick += Ozn_OnOznClick;
        }
        canClick = true;
        lastTargetOzn = null;
    }

    private void Ozn_OnOznClick(Ozn targetOzn)
    {
        if (!canClick || gameIsDead)
        {
            return;
        }

        // For the good kind this flips the border, so a second click on a collected Ozn hides the
        // border as the Ozn leaves the collection.
        targetOzn.EnableBorder(targetOzn.CurrentChildIndex == goodOznIndex);
        // A repeat click on a collected Ozn deselects it and returns before the completion check.
        if (collectedOzn.Contains(targetOzn))
        {
            collectedOzn.Remove(targetOzn);
            return;
        }
        if (targetOzn.CurrentChildIndex == goodOznIndex)
        {
            collectedOzn.Add(targetOzn);
            if (clickFXSoundclip != null)
                clickFXSoundclip.Play();
            else
                Debug.LogError("clickFXSoundclip is not atached!");
        }
        else
        {
            // A wrong Ozn clicked twice in a row costs only one life. Clicking another one in
            // between lets it be punished again.
            if (lastTargetOzn != null)
            {
                if (lastTargetOzn == targetOzn)
                {
                    return;
                }
            }

            targetOzn.Shake();
            targetOzn.MakeGrayScale();

            if (lifeHud != null)
            {
                if (lifeHud.decreaseLifes() <= 0)
                {
                    // Returns at once on death, so no sound plays and lastTargetOzn is left
                    // unchanged.
                    die(0);
                    Debug.Log("END GAME BAD!");
                    return;
                }
            }
            else
            {
                Debug.Log(typeof(LifeHUD) + " is not atached!");
                Debug.Log("Bad ozn!...take life!");
            }

            if (badFXSoundclip != null)
                badFXSoundclip.Play();
            else
                Debug.LogError("badFXSoundclip is not atached!");
        }

        if (collectedOzn.Count >= oznCount)
        {
            if (goodFXSoundclip != null)
                goodFXSoundclip.Play();
            else
                Debug.LogError("goodFXSoundclip is not atached!");


            canClick = false;
            // Every Ozn outside the collection is destroyed with an effect right away, while
            // collected ones stay for the coroutine.
            foreach (Ozn o in FindObjectsOfType<Ozn>())
            {
                if (!collectedOzn.Contains(o))
                {
                    Instantiate(oznDestroyFX, o.transform.position, Quaternion.identity);
                    Destroy(o.gameObject);
                }
            }
            StartCoroutine(oznGoodCoroutine());          
        }
        lastTargetOzn = targetOzn;
    }

    private IEnumerator oznGoodCoroutine()
    {
        yield return new WaitForSeconds(destroyDelay);
        // After destroyDelay, the collected Ozn vanish in random order, 0.15 to 0.25 s apart. A
        // 1.5 s pause then follows before the next round or the win.
        ArrayUtils.randomizeList(ref collectedOzn);
        foreach (Ozn o in collectedOzn)
        {
            Instantiate(oznGoodFX, o.transform.position, Quaternion.identity);
            Destroy(o.gameObject);
            yield return new WaitForSeconds(Random.Range(0.15f, 0.25f));
        }
        yield return new WaitForSeconds(1.5f);
        asked++;
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(1);
        }
        else
        {
            OznSpawn();
        }
    }
}
