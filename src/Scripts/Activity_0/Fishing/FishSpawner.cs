/*
 * Spawns fish on a timer at one of two endpoints and sends each one toward the other endpoint,
 * capping how many are alive at once. Start schedules DoFishSpawn with InvokeRepeating after time
 * seconds, then every repeatRate seconds. Each spawn increments count and each fish's OnFishKill
 * decrements it, so spawning resumes as fish are removed.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;

public class FishSpawner : MonoBehaviour
{
    public Ease easeType = Ease.Linear;

    [Header("General References")]
    public Fish fishPrefab;
    public ObjectSequence letterSequence;
    public Transform point_A;
    public Transform point_B;


    [Space(10)]
    [Header("Settings")]
    public float duration;
    public float time;
    public float repeatRate;
    public int maxFishOnPath;

    private Fish currentSpawnedFish;
    /// <summary>
    /// Most recentle spawned fish...use it for child references...else get it via randomizer.getlast
    /// <seealso cref="EduUtils.GameUtil.Randomizer"/>
    /// </summary>
    public Fish CurrentSpawnedFish { get => currentSpawnedFish; private set => currentSpawnedFish = value; }

    private Randomizer letterRandomizer;
    private int count = 0;
    public void Start()
    {
        letterRandomizer = new Randomizer(letterSequence.children, false);
        letterRandomizer.randomRule.addBlock(0);
        InvokeRepeating("DoFishSpawn", time, repeatRate);
    }

    public void DoFishSpawn()
    {
        // With maxFishOnPath 3 and three live fish the tick is simply skipped; nothing is queued.
        if (count >= maxFishOnPath)
        {
            return;
        }
        Vector3 whichPoint = Random.value >= .5f ? point_A.position : point_B.position;
        
        CurrentSpawnedFish = Instantiate(fishPrefab, whichPoint, transform.rotation);
        if (!letterRandomizer.randomRule.hasNumbersLeft())
        {
            letterRandomizer.randomRule.Reset();
        }
        // Random.value lies in [0,1], so about 60% of fish get letter index 0. The rest draw from
        // letterRandomizer, whose rule is reset when it runs out so that draws keep cycling.
        currentSpawnedFish.LetterSequence.setCurrentChildIndex(Random.value <= 0.6f ? 0 : letterRandomizer.getRandom(false));
        CurrentSpawnedFish.Flip(whichPoint == point_A.position ? -1 : 1);

        // A fish spawned at point_A is flipped with -1 and sent to point_B, and the reverse for
        // point_B.
        Vector3 whichDirection = whichPoint == point_A.position ? point_B.position : point_A.position;
        CurrentSpawnedFish.MoveToDirection(whichDirection, duration, easeType);
        currentSpawnedFish.OnFishKill += CurrentSpawnedFish_OnFishKill;
        count++;
    }

    private void CurrentSpawnedFish_OnFishKill()
    {
        if (count > 0)
            count--;
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(point_A.position, point_B.position);
    }
}
