/*
 * Keeps one Flag on screen at a time, shows a random word sequence on each new flag, and judges
 * clicks on it. Initialize builds the random pickers and spawns the first flag. Reset hides the
 * current flag, and the flag's OnFlagReady callback then destroys it and spawns a replacement. A
 * click counts as correct when the clicked object's index matches the chosen sequence index, so
 * clickableObjects and wordsSequence must be in the same order.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Visual;
using EduUtils.Events;
public class FlagSpawner : MonoBehaviour
{

    public Flag flagPrefab;

    private Flag spawnedFlag;
    private Randomizer sequenceRandomnes;
    private Randomizer[] wordRandomnes;

    public event UnityAction<bool, int, GameObject> handleFlagEvent;

    public void Initialize()
    {
        sequenceRandomnes = new Randomizer(flagPrefab.wordsSequence);

        // Holds one word picker per word sequence, indexed by sequence number; only the first
        // three sequences get one.
        wordRandomnes = new Randomizer[] {

            new Randomizer(flagPrefab.wordsSequence[0].children),
            new Randomizer(flagPrefab.wordsSequence[1].children),
            new Randomizer(flagPrefab.wordsSequence[2].children),
        };


        SpawnFlag();
    }

    /** flag spawning methods **/
    private void SpawnFlag()
    {

        //destroy old spawned flag
        if (spawnedFlag != null)
        {
            Destroy(spawnedFlag.gameObject);
        }

        //recreate rules if there is no more numbers left
        if (!sequenceRandomnes.randomRule.hasNumbersLeft())
        {
            sequenceRandomnes.randomRule.Reset();
        }

        //recreate rules if there is no more numbers left
        foreach (Randomizer ru in wordRandomnes)
        {
            if (!ru.randomRule.hasNumbersLeft())
            {
                ru.randomRule.Reset();
            }
        }

        //spawn random flag by random sequence
        spawnedFlag = Instantiate(flagPrefab);

        //instntiate random word
        spawnedFlag.wordsSequence[sequenceRandomnes.getRandom()].gameObject.SetActive(true);

        //instntiate random word
        spawnedFlag.wordsSequence[sequenceRandomnes.randomRule.getLastBlock()].setCurrentChildIndex(wordRandomnes[sequenceRandomnes.randomRule.getLastBlock()].getRandom());

        spawnedFlag.Show();

        spawnedFlag.OnFlagClick += SpawnedFlag_OnFlagClick;
        spawnedFlag.OnFlagReady += SpawnedFlag_OnFlagReady;
    }

    public void Reset()
    {
        spawnedFlag.Hide();
    }

    private void SpawnedFlag_OnFlagReady()
    {
        SpawnFlag();
    }

    private void SpawnedFlag_OnFlagClick(int targetIndex, GameObject target)
    {
        // getLastBlock is used here as the sequence index drawn when this flag was spawned, so a
        // click on the clickable object with that same index is correct.
        bool goodClick = targetIndex == sequenceRandomnes.randomRule.getLastBlock();

        if (handleFlagEvent != null)
            handleFlagEvent(goodClick, targetIndex, target);

        if (goodClick)
        {
            // Clicks stop after a correct answer, and the next flag arrives only through Reset.
            spawnedFlag.canClick = false;
            spawnedFlag.EnableFullFlag();
        }
        else
        {
            // A wrong object is only grayed out and stays clickable.
            target.AddComponent<_2dxFX_AL_GrayScale>();
        }
    }
}
