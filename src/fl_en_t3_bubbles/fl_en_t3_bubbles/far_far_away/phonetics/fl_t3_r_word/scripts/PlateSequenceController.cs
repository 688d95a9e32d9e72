/*
 * Runs a plate round. A random plate appears with one or two of its shapes hidden, the player
 * clicks the box matching how many are hidden, and then picks the right piece from spawned
 * choices. SpawnPlate sets the shared state (inactiveShapes, startShapePositions, counters) that
 * the click handlers read, and the hidden count selects a single-piece mode or a two-clone mode
 * throughout. A finished plate plays a star effect, then MoveBackwardRoutine reverses the plate's
 * tween, clears plates and spawns the next one. This repeats until the plate picker runs out (win)
 * or the lives run out (loss).
 */
using System;
using System.Linq;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Common;
using EduUtils.Sound;
using Scripts.Interface;
public class PlateSequenceController : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;

    public ParticleSystemCleaner starsFX;

    public ParticleSystemCleaner sparkleFX;

    public AudioClip goodFXClip;

    public AudioClip badFXClip;

    public AudioClip spawnFXClip;

    public AudioClip clapFX;

    public GameObject[] boxShapes;

    public ObjectSequence platePrefab;

    public ParticleSystemCleaner starsFXParicle;

    [Header("Settings")]
    public int toAsk;

    [ReadOnly]
    public int asked;

    [Header("Instantiated shape settings")]
    public float spawn_Y;

    public float shapeMoveDuration;

    public float delay;

    public Ease shapeMoveType = Ease.Linear;

    /// <summary>
    /// Draws plate type indices; when it has no numbers left, SpawnPlate ends the game with die(1).
    /// </summary>
    private Randomizer plateGroupRandomnes;

    private SoundManager sManager;
    private SoundClip goodFXSoundclip;
    private SoundClip badFXSoundclip;
    private SoundClip spawnFXSoundclip;
    private SoundClip clapFXSoundclip;

    /// <summary>
    /// Holds the shapes hidden on the current plate, either one or two. This count selects the mode
    /// and must equal the clicked box's index plus one.
    /// </summary>
    List<Transform> inactiveShapes;

    /// <summary>
    /// Set when the right box is clicked, so later box clicks are ignored until SpawnPlate clears
    /// it.
    /// </summary>
    bool shapesIsOpened;

    ObjectSequence spawnedPlate;

    /// <summary>
    /// Holds the hidden shapes' local positions from before they move. Slot 0 is filled only when
    /// two shapes are hidden; slot 1 is always filled.
    /// </summary>
    Vector3[] startShapePositions;

    int count;

    /// <summary>
    /// Added to a placed piece's sorting order and then raised, so each later piece draws above the
    /// earlier ones.
    /// </summary>
    private int layerIndex = 1;

    /// <summary>
    /// Holds the pieces offered in single-piece mode: the good one plus the copies named bad_shape.
    /// It stays empty in two-clone mode.
    /// </summary>
    List<Transform> spawnedPartShapes;


    public void Start()
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();


        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");
        spawnFXSoundclip = sManager.addSound(spawnFXClip, "SFX");
        clapFXSoundclip = sManager.addSound(clapFX, "SFX");




        foreach (GameObject boxShape in boxShapes)
        {
            // Every box shares this handler, and the clicked box is identified by its index in
            // boxShapes.
            boxShape.AddComponent<MouseEventSystem>().MouseEvent += OnBoxShapeClick;
        }

        plateGroupRandomnes = new Randomizer(platePrefab.children);


        SpawnPlate();


    }

    private void OnBoxShapeClick(GameObject target, MouseEventType type)
    {

        if (type == MouseEventType.MOUSE_DOWN)
        {

           
            if (shapesIsOpened == false)
            {
                //prevent for click twise while tween is running
                if (spawnedPlate != null && spawnedPlate.transform.position.y > 3.05f)
                {
                    return;
                }

                //texture index equals to inactive shapes length
                int curentShapeIndex = Array.IndexOf(boxShapes, target) + 1;
                // Example: with two hidden shapes, only boxShapes[1] (index 1 plus one is 2) opens
                // the pieces. Any other box turns gray and costs a life, and the gray component
                // makes repeat clicks on it free.
                if (inactiveShapes.Count != curentShapeIndex)
                {

                    // prevent for add gray texture gain
                    if (target.GetComponent<_2dxFX_GrayScale>())
                    {
                        return;
                    }

                    target.AddComponent<_2dxFX_GrayScale>();

                    // The box is kept (destroy is false), and only the gray effect marks it.
                    TakeLife(target, false);



                    return;
                }
                else
                {
                    shapesIsOpened = true;
                    OpenShapes(target.transform);
                }

            }

        }
    }

    private void SpawnPlate()
    {
        // destroy spawned plate
        if (spawnedPlate != null)
        {
            Destroy(spawnedPlate.gameObject);
        }

       
        //handle game end
        if (!plateGroupRandomnes.randomRule.hasNumbersLeft())
        {
            // Reaching this point with no plate indices left means every plate was completed.
            Debug.Log("END GAME GOOD!");

            die(1);

            return;
        }

        //spawn new plate
        spawnedPlate = Instantiate(platePrefab, new Vector3(0, spawn_Y), Quaternion.identity);
        spawnedPlate.setCurrentChildIndex(plateGroupRandomnes.getRandom());

        //spawn plate texture
        ObjectSequence spawnedTexturePlate = spawnedPlate.CurrentChild.GetComponent<ObjectSequence>();

        Randomizer randomTexture = new Randomizer(spawnedTexturePlate.children);
        spawnedTexturePlate.setCurrentChildIndex(randomTexture.getRandom());

        //get new shape index
        int randomNumberIndex = UnityEngine.Random.Range(1, 3);

        //instatiate shapes
        startShapePositions = new Vector3[2];

        // Hierarchy used from here on: plate, plate type (an ObjectSequence of textures), texture
        // group, shapes. Child 0 and child 1 of the texture group are the shapes that can be
        // hidden.
        Transform currentPlateGroup = spawnedTexturePlate.CurrentChild.transform;

        inactiveShapes = new List<Transform>();

        // Random.Range with int bounds excludes the maximum, so the value is 1 or 2. On 2, child 0
        // is hidden as well, giving two hidden shapes; child 1 is hidden in both cases.
        if (randomNumberIndex == 2)
        {
            currentPlateGroup.GetChild(0).gameObject.SetActive(false);
            inactiveShapes.Add(currentPlateGroup.GetChild(0));

            startShapePositions[0] = inactiveShapes.Last().localPosition;

        }

        currentPlateGroup.GetChild(1).gameObject.SetActive(false);
        inactiveShapes.Add(currentPlateGroup.GetChild(1));

        //set start shape position
        startShapePositions[1] = inactiveShapes.Last().localPosition;
        layerIndex = 1;
        count = 0;

        spawnFXSoundclip.Play();

        //remove grayscale "trigered" shits from box shapes
        shapesIsOpened = false;
        // Removes the gray marks left by wrong box clicks on the previous plate.
        foreach (GameObject shape in boxShapes)
        {
            if (shape.GetComponent<_2dxFX_GrayScale>())
            {
                Destroy(shape.GetComponent<_2dxFX_GrayScale>());
            }

        }
    }

    private void OpenShapes(Transform target)
    {

        sManager.CleanUp();

        // Only the single-piece branch uses this value; there, one hidden shape gives two bad
        // copies beside the good one.
        int badShapeCount = inactiveShapes.Count == 1 ? 2 : 1;

        //reset shape list and level layer
        spawnedPartShapes = new List<Transform>();

        // Two-clone mode: the whole plate is cloned twice at the box, one clone with the plate's
        // own texture and one with a different texture, and only a part of the matching clone is
        // correct.
        if (inactiveShapes.Count == 2)
        {
            //create 2 shape parts
            ObjectSequence spawnedShapePart1 = Instantiate(spawnedPlate, target.position, transform.rotation);
            spawnedShapePart1.transform.localScale = new Vector3(1, -1, 1); //adjust to follow click logic

            ObjectSequence spawnedShapePart2 = Instantiate(spawnedPlate, target.position, transform.rotation);
            spawnedShapePart2.transform.localScale = new Vector3(1, -1, 1);//adjust to follow click logic

            //remove animations
            spawnedShapePart1.GetComponent<DOTweenAnimation>().DOKill();
            // Kills the DOTweenAnimation that each clone copied from the plate, so only the move
            // below drives the clones.
            spawnedShapePart2.GetComponent<DOTweenAnimation>().DOKill();


            //get ramdom texture index
            Randomizer randomTexture = new Randomizer(spawnedShapePart1.CurrentChild.GetComponent<ObjectSequence>().children);
            // Blocking the first clone's texture index forces a different texture for the second
            // clone, so only the first clone matches the plate.
            randomTexture.randomRule.addBlock(spawnedShapePart1.CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex);

            //replace the texture of spawned shape part2 count based on random texture
            spawnedShapePart2.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(randomTexture.getRandom());

            // Walks the second clone's shapes and uses the same index on the first clone, so both
            // texture groups need the same child count. Children 0 and 1 (the hideable shapes) get
            // no collider; the first clone copied them hidden, and the second clone's are hidden
            // here. Shapes from index 2 on become clickable in both clones.
            for (int i = 0; i < spawnedShapePart2.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.transform.childCount; i++)
            {
                GameObject spawnPart2Shape = spawnedShapePart2.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.transform.GetChild(i).gameObject;
                GameObject spawnPart1Shape = spawnedShapePart1.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.transform.GetChild(i).gameObject;

                spawnPart1Shape.name = "goodShapePart"; //we need name to differentiate shapes

                if (i < 2)
                {
                    spawnPart2Shape.SetActive(false);
                }
                else
                {
                    spawnPart2Shape.AddComponent<PolygonCollider2D>(); //add collider to enable clicks
                    spawnPart2Shape.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnShapePartClick;

                    spawnPart1Shape.AddComponent<PolygonCollider2D>(); //add collider to enable clicks
                    spawnPart1Shape.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnShapePartClick;
                }
            }

            //move shape parts to the final shape box position
            Transform[] positions = new Transform[] { target.transform.GetChild(0), target.transform.GetChild(2) };
            // Shuffling the two destination slots (box children 0 and 2) keeps the correct clone
            // from always landing in the same place.
            ArrayUtils.randomize(ref positions);

            //setup move tweens
            spawnedShapePart1.transform.DOMove(positions[0].position, 0.5f);
            spawnedShapePart2.transform.DOMove(positions[1].position, 0.5f);
        }
        else
        {
            // Single-piece mode: the plate's real hidden child 1 is offered as the good piece.
            spawnedPartShapes.Add(inactiveShapes[0]);
            spawnedPartShapes.Last().name = "good_shape"; //we need name to differentiate shapes
            spawnedPartShapes.Last().transform.position = target.transform.position;

            ObjectSequence spawnedShapeTextures = spawnedPlate.CurrentChild.GetComponent<ObjectSequence>();
            Randomizer randomTexture = new Randomizer(spawnedShapeTextures.children);
            // Blocking the plate's own texture makes the bad copies come from another texture
            // group.
            randomTexture.randomRule.addBlock(spawnedShapeTextures.CurrentChildIndex);

            Transform targetPlate = spawnedShapeTextures.transform.GetChild(randomTexture.getRandom());

            Randomizer randomNumber = new Randomizer(0, targetPlate.transform.childCount - 1);

            //spawn shape parts
            for (int i = 0; i < badShapeCount; i++)
            {
                spawnedPartShapes.Add(Instantiate(targetPlate.transform.GetChild(randomNumber.getRandom()), target.transform.position, Quaternion.identity));
                spawnedPartShapes.Last().name = "bad_shape"; //we need name to differentiate shapes
            }

            //place them random
            ArrayUtils.randomizeList(ref spawnedPartShapes);

            //move box shape parts to the final shape box position
            Transform[] positions = new Transform[target.transform.childCount];
            // Piece i moves to box child i, so the box needs at least as many children as there
            // are pieces (three in this mode). The good piece, hidden by SpawnPlate, is shown
            // again here.
            for (int i = 0; i < spawnedPartShapes.Count; i++)
            {
                positions[i] = target.transform.GetChild(i);

                spawnedPartShapes[i].gameObject.SetActive(true);

                //add tween to inactive shape
                spawnedPartShapes[i].transform.DOMove(positions[i].position, 0.5f);

                //add colliders
                spawnedPartShapes[i].gameObject.AddComponent<PolygonCollider2D>();
                spawnedPartShapes[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnShapePartClick;

            }
        }

        spawnFXSoundclip.Play();
    }

    private void OnShapePartClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN)
        {           
            //a clicked part answers once
            target.GetComponent<PolygonCollider2D>().enabled = false;

            // Single-piece mode: the good piece slides back onto the plate, and any other piece is
            // destroyed and costs a life.
            if (inactiveShapes.Count != 2)
            {
                if (target.name == "good_shape")
                {

                    clapFXSoundclip.Play();

                    //adjust to work good with tween callbacks
                    SpriteRenderer targetGraphic = target.GetComponent<SpriteRenderer>();
                    targetGraphic.sortingOrder = targetGraphic.sortingOrder + layerIndex;

                    layerIndex += 1;

                    // With one hidden shape this resolves to startShapePositions[1], child 1's
                    // original local spot. Because the piece is still parented to the plate, a
                    // local move returns it into place.
                    Vector3 move_start_position = inactiveShapes.Count == 2 ? startShapePositions[0] : startShapePositions[1];
                    target.transform.DOLocalMove(move_start_position, 0.5f).OnComplete(() =>
                    {
                        OnGoodShapeClick(target);

                    });

                }
                else if (target.name == "good_shape_2")
                {
                    clapFXSoundclip.Play();

                    //adjust to work good with tween callbacks
                    SpriteRenderer targetGraphic = target.GetComponent<SpriteRenderer>();
                    targetGraphic.sortingOrder = targetGraphic.sortingOrder + layerIndex;

                    layerIndex += 1;

                    target.transform.DOLocalMove(startShapePositions[1], 0.5f).OnComplete(() =>
                    {
                        OnGoodShapeClick(target);

                    });



                }
                else
                {
                    TakeLife(target, true);
                }
            }
            else
            {
                // spawned off shape parts has only one good shape the rest is bad

                if (target.name == "goodShapePart")
                {

                    clapFXSoundclip.Play();

                    //get shape part texture parent
                    Transform plateParent = target.transform.parent.parent.parent.transform;
                    // Three levels up from a part is the clone it was spawned in (clone, plate
                    // type, texture group, shape). Reparenting that clone to the plate makes the
                    // local move below relative to the plate.
                    plateParent.SetParent(spawnedPlate.transform);

                    //adjust shape part layers to work good with tween callbacks
                    SpriteRenderer[] targetRenderers = plateParent.GetComponentsInChildren<SpriteRenderer>(true);
                    foreach (SpriteRenderer renderer in targetRenderers)
                    {
                        renderer.sortingOrder += 1;
                    }

                    plateParent.DOLocalMove(new Vector3(0, -0.555f), 0.5f).OnComplete(() =>
                    {

                        // After the slide, all hidden shapes on the real plate are shown and the
                        // clone is destroyed, so the plate appears complete.
                        Transform[] activeSpawnedObjects = spawnedPlate.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.transform.GetComponentsInChildren<Transform>(true);
                        foreach (Transform activeObject in activeSpawnedObjects)
                        {
                            if (!activeObject.gameObject.activeSelf)
                            {
                                activeObject.gameObject.SetActive(true);
                            }

                        }

                        Destroy(plateParent.gameObject);

                        OnGoodShapeClick(target);



                    });
                }
                else
                {
                    // A wrong part removes its whole clone, which is why TakeLife is told not to
                    // destroy the part itself.
                    Transform dontNeedObject = target.transform.parent.parent.parent.transform;

                    TakeLife(target, false);
                    Destroy(dontNeedObject.gameObject);


                }
            }





        }
    }

    private void OnGoodShapeClick(GameObject target)
    {
        // In single-piece mode, the star effect waits until count reaches the hidden count (one);
        // in two-clone mode, one correct part finishes the plate.
        if (inactiveShapes.Count != 2)
        {
            count++;
            if (count >= inactiveShapes.Count())
            {
                Instantiate(starsFX, spawnedPlate.transform.position, Quaternion.identity).ParticleSystemDone += PlateSequenceController_ParticleSystemDone;

                goodFXSoundclip.Play();
            }
        }
        else
        {
            Instantiate(starsFX, spawnedPlate.transform.position, Quaternion.identity).ParticleSystemDone += PlateSequenceController_ParticleSystemDone;

            goodFXSoundclip.Play();
        }
    }

    private void PlateSequenceController_ParticleSystemDone(ParticleSystemEvent target)
    {
        StartCoroutine(MoveBackwardRoutine());
    }

    IEnumerator MoveBackwardRoutine()
    {
        //remove spawned badshapes
        foreach (Transform shape in spawnedPartShapes)
        {
            if (shape != null)
            {
                if (shape.name == "bad_shape")
                {
                    Destroy(shape.gameObject);
                    // Destroy takes effect at the end of the frame, so the shape's position can
                    // still be read for the sparkle.
                    Instantiate(sparkleFX, shape.transform.position, transform.rotation);
                }
            }
        }

        //move backward spawned shape
        DOTweenAnimation spawnedShape = spawnedPlate.GetComponent<DOTweenAnimation>();
        // Plays the plate's DOTweenAnimation in reverse and waits for it before clearing.
        spawnedShape.DOPlayBackwards();
        yield return spawnedShape.tween.WaitForCompletion();

        Debug.Log("Load new plate");
        yield return new WaitForEndOfFrame();
        //destroy old plate and load new
        GameObject[] spawnedShapes = GameObject.FindGameObjectsWithTag("plate");
        if (spawnedShapes.Length > 0)
        {
            foreach (GameObject shape in spawnedShapes)
            {
                Destroy(shape.gameObject);
            }
        }


        //spawn new plate
        SpawnPlate();
    }

    private void TakeLife(GameObject target, bool destroy)
    {
        // Does nothing while gameIsDead is set.
        if (gameIsDead)
        {
            return;
        }

        // Without a LifeHUD, a wrong answer has no effect at all, not even the sound.
        if (lifeHud != null)
        {
            // destroy is true for bad copies and false for boxes and clone parts, which the caller
            // keeps or removes itself.
            if (destroy)
            {
                Destroy(target.gameObject);
            }
            badFXSoundclip.Play();

            Instantiate(sparkleFX, target.transform.position, Quaternion.identity);

            // Zero lives ends the game with die(0), the path logged as a bad end.
            if (lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD!");

                die(0);    
              
            }
        }
    }
}
