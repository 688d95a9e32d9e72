/*
 * Runs a game where planets of several kinds travel orbit paths and the player fires satellites at
 * them by clicking arrows. SpawnPlanet starts a planet every spawnInterval seconds. The satelites
 * array records which satellite kind each planet kind has received, indexed by planet kind, with
 * -1 for none. A satellite that touches a planet without one is recorded and shown on it, and on
 * later spawns of that kind too. Three seconds after each hit the array is checked, and the game
 * is won once every entry is filled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;

using EduUtils.Sound;

public class SateliteShooterMain : Scripts.Interface.MainGameScript
{
    public AudioClip goodFXClip;

    public DOTweenPath[] orbits;
    public ObjectSequence planetPrefab;
    public ObjectSequence satelitePrefab;

    public float orbitSpeed = 10;
    public float sateliteFlyTime = 1;
    public Transform[] SateliteSpawnPoints;
    public Transform[] SateliteTargetPoints;
    public GameObject[] arrows;

    [SerializeField]
    private List<ObjectSequence> activePlanets = new List<ObjectSequence>();

    public float spawnInterval = 3;
    private Randomizer planetRandom;
    private ObjectSequence currentSatelite;

    /// <summary>
    /// Holds eight slots, one per planet kind, and winning needs all of them filled, so it assumes
    /// eight kinds.
    /// </summary>
    private int[] satelites = new int[8];
    private SoundClip goodFXSoundClip;

    private void Start()
    {
        SoundManager.reset();
        goodFXSoundClip = SoundManager.getInstance().addSound(goodFXClip, "SFX");

        for (int i = 0; i < satelites.Length; i++)
        {
            satelites[i] = -1;
        }
        // Starts spawning at once and repeats every spawnInterval seconds, calling SpawnPlanet by
        // its name.
        InvokeRepeating("SpawnPlanet", 0, spawnInterval);
        planetRandom = new Randomizer(planetPrefab.children);
        foreach (GameObject arrow in arrows)
        {
            arrow.AddComponent<MouseEventSystem>().MouseEvent += doArrowClick;
        }
    }

    bool canClick = true;
    private void doArrowClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (canClick)
            {
                // The arrow's position in arrows picks both the spawn point and the target point,
                // so the three arrays must line up.
                int index = System.Array.IndexOf(arrows, target);
                // Only one satellite flies at a time; clicks during a flight are ignored.
                if (currentSatelite == null)
                {
                    currentSatelite = Instantiate(satelitePrefab, SateliteSpawnPoints[index].position, Quaternion.identity);
                    currentSatelite.transform.LookAt2D(SateliteTargetPoints[index]);
                    currentSatelite.setRandomCurrentChildIndex();
                    // If the satellite reaches the target without a hit, SateliteDone removes it.
                    currentSatelite.transform.DOMove(SateliteTargetPoints[index].position, sateliteFlyTime).SetEase(Ease.Linear).OnComplete(SateliteDone);
                    currentSatelite.gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += SateliteShooterMain_ColliderEntered;
                }
            }
        }
    }

    private void SateliteShooterMain_ColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.transform.parent != null)
        {
            Debug.Log(other.transform.parent);
            // Only objects whose parent name starts with Planete count as planets, and that parent
            // carries the planet's ObjectSequence.
            if (other.transform.parent.name.StartsWith("Planete"))
            {
                ObjectSequence followPlanet = other.transform.parent.GetComponent<ObjectSequence>();
                // A kind that already has a satellite ignores the hit, and the satellite flies on.
                if (currentSatelite != null && satelites[followPlanet.CurrentChildIndex] == -1)
                {
                    goodFXSoundClip.Play();
                    satelites[followPlanet.CurrentChildIndex] = currentSatelite.CurrentChildIndex;
                    addSatelite(followPlanet);
                    // SateliteDone kills the move tween before destroying the satellite, so its
                    // OnComplete does not run SateliteDone a second time.
                    SateliteDone();
                    StartCoroutine(CheckIfGameIsDone());
                }

            }
        }
    }
    private IEnumerator CheckIfGameIsDone()
    {
        yield return new WaitForSeconds(3);
        bool won = true;
        for (int i = 0; i < satelites.Length; i++)
        {
            if (satelites[i] == -1)
            {
                won = false;
            }
        }

        if (won)
        {
            die(1);
        }

    }

    void addSatelite(ObjectSequence planet)
    {
        // Does nothing for a kind without a satellite, which lets SpawnPlanet call it for every
        // new planet.
        int satelite = satelites[planet.CurrentChildIndex];
        if (satelite == -1)
        {
            return;
        }

        // The satellite is placed under the current child's first child's first child. That first
        // child is then spun 30 degrees every 0.2 s forever, which is 150 degrees per second,
        // carrying the satellite around.
        var instance = Instantiate(satelitePrefab, planet.CurrentChild.transform.GetChild(0).GetChild(0));
        instance.transform.localPosition = Vector3.zero;
        instance.setCurrentChildIndex(satelite);
        planet.CurrentChild.transform.GetChild(0).DOBlendableRotateBy(new Vector3(0, 0, 30), 0.2f).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
    }

    void SpawnPlanet()
    {
        // When every kind has been drawn, the pool is refilled with the kinds still on screen
        // blocked, so a refill does not draw a kind that is already orbiting.
        if (!planetRandom.randomRule.hasNumbersLeft())
        {
            planetRandom.randomRule.Reset();
            foreach (ObjectSequence active in activePlanets)
            {
                planetRandom.randomRule.addBlock(active.CurrentChildIndex);
            }
        }

        int planetIndex = planetRandom.getRandom();
        // The kind index also picks the orbit, so orbits needs an entry for each planet kind.
        DOTweenPath randomOrbitPath = orbits[planetIndex];
        var planet = Instantiate(planetPrefab, randomOrbitPath.gameObject.transform.position, Quaternion.identity);
        planet.setCurrentChildIndex(planetIndex);
        activePlanets.Add(planet);
        // orbitSpeed is the path duration in seconds, so a larger value moves planets more slowly.
        planet.transform.DOPath(randomOrbitPath.path.wps, orbitSpeed, PathType.CatmullRom, PathMode.TopDown2D, 10).SetEase(Ease.Linear);
        addSatelite(planet);
        StartCoroutine(OrbitTweenDone(planet));
    }

    IEnumerator OrbitTweenDone(ObjectSequence planet)
    {
        // Waits the same orbitSpeed as the path tween, then kills the endless rotation tween
        // before destroying the planet.
        yield return new WaitForSeconds(orbitSpeed);
        activePlanets.Remove(planet);
        planet.CurrentChild.transform.GetChild(0).DOKill();
        Destroy(planet.gameObject);
    }

    private void SateliteDone()
    {
        currentSatelite.transform.DOKill();
        Destroy(currentSatelite.gameObject);
        currentSatelite = null;
    }

}
