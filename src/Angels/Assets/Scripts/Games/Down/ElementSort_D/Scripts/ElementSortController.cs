/*
 * Runs a sorting game in rounds. Each round spawns a copy of baseSequence at (0, 8), picks set 0
 * or set 1 with a semi-random rule, picks an element inside that set, and plays the voice clip
 * named after the element. The player clicks the left or right half of the screen. The side whose
 * index equals the chosen set opens its door and locks input. A wrong side wiggles its door and
 * costs one life, at most once per round. When the spawned object enters a collider tagged "wall",
 * ResetRoutine scores the round, closes the doors, and either ends the game after toAsk rounds or
 * spawns the next round.
 */
using System.Collections;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Scripts.Interface;
using UnityEngine;
using EduUtils.Sound;
using UnityEngine.PlayerLoop;
using EduUtils.Events;

public class D_ElementSort : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;
    public AudioClip[] clips;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public AudioClip clapFX;
    public ObjectSequence baseSequence;
    public ObjectSequence blueSequence;
    public ObjectSequence yellowSequence;
    public GameObject[] Doors;
    public GameObject relistenButton;
    
    [Header("Settings")]
    public int toAsk;
    [ReadOnly]
    public int asked;

    /// <summary>
    /// The base randomizer chooses the set index. The code reads its randomRule.getLastBlock() as
    /// both the chosen set and the correct side.
    /// </summary>
    private Randomizer baseRandomizer, blueElementRandomizer, yellowElementRandomizer;
    private ObjectSequence spawnedSequence;
    /// <summary>
    /// Rest angle of each door, used to close the doors in ResetRoutine. Door 0 is stored minus 360
    /// (350 becomes -10), matching the negative angles used for side 0.
    /// </summary>
    private float[] defaultDoorsRotations;

    SoundManager sManager;
    SoundClip goodFXSoundclip;
    SoundClip badFXSoundclip;
    SoundClip clapFXSoundclip;

    /// <summary>
    /// -1 means no side was clicked this round. A round that reaches the wall without a click
    /// compares the set index against -1 and counts as not good.
    /// </summary>
    int clickedSide = -1;
    bool canClick = true;

    string soundName = "";

    /// <summary>
    /// Set to 1 once a wrong click has been penalised. Later wrong clicks in the same round do
    /// nothing until Spawn clears it.
    /// </summary>
    int bad;

    /// <summary>
    /// Sounds are registered before Spawn because Spawn looks up the voice clip by name on the
    /// VOICE layer.
    /// </summary>
    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");
        clapFXSoundclip = sManager.addSound(clapFX, "SFX");
        sManager.addSounds(clips, "VOICE");
        
        baseRandomizer = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(baseSequence.children);

        // The two element randomizers draw from the two set sequences stored in baseSequence's
        // saved components. Index 0 is blue and index 1 is yellow.
        blueElementRandomizer = new Randomizer(baseSequence.SavedComponents[0].GetComponent<ObjectSequence>().children);
        yellowElementRandomizer = new Randomizer(baseSequence.SavedComponents[1].GetComponent<ObjectSequence>().children);

        blueSequence = baseSequence.SavedComponents[0].GetComponent<ObjectSequence>();
        yellowSequence = baseSequence.SavedComponents[1].GetComponent<ObjectSequence>();

        // Captured once at start, so closing always returns the doors to their scene angles.
        defaultDoorsRotations = new float[2]{Doors[0].transform.localRotation.eulerAngles.z-360,Doors[1].transform.localRotation.eulerAngles.z};

        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += OnRelistenClick;

        Spawn();
    }

    void OnRelistenClick(GameObject target, MouseEventType type)   
    {   
        if (type == MouseEventType.DOWN)  
        {   
            if (canClick == false) { return; }

            // Replays the current voice clip only if it is not already playing, so repeated
            // presses don't stack.
            if ( !sManager.IsPlaying(sManager.getLayerByName("VOICE").getSoundByName(soundName)))
            {
                sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(soundName));
            }
        }
    }

    public void Update()
    {
        if (gameIsDead) { return; }
        // Only the x of this point decides the side: x < 0 is side 0, anything else is side 1.
        Vector3 mousePos = EduUtils.Common.EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);

        // A press on the collider named "relistenButton" returns early, so it is not also taken as
        // a side choice. That button is handled by OnRelistenClick.
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 touchPos = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
            RaycastHit2D hitInformation = Physics2D.Raycast(touchPos, Vector2.zero);

            if (hitInformation.collider != null)
            {
                if (hitInformation.collider.name == "relistenButton")
                {
                    return;
                }
            }
        }

        if (Input.GetMouseButtonDown(0) && canClick == true)
        {
            OnScreenClick(mousePos.x < 0 ? 0 : 1);
        }
    }

    void Spawn()
    { 
        sManager.CleanUp();
        spawnedSequence   = Instantiate<ObjectSequence>(baseSequence, new Vector3(0, 8), transform.rotation);

        spawnedSequence.gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += D_ElementSort_ColliderEntered;

        spawnedSequence.setCurrentChildIndex(baseRandomizer.getRandom());

        ObjectSequence setSeq = spawnedSequence.CurrentChild.GetComponent<ObjectSequence>();
        // Set 0 draws its element from the blue randomizer, any other set from the yellow one.
        Randomizer elementRand = baseRandomizer.randomRule.getLastBlock() == 0 ? blueElementRandomizer : yellowElementRandomizer;

        setSeq.setCurrentChildIndex(elementRand.getRandom());

        // The voice clip is found by the chosen element's GameObject name, so each element needs a
        // clip of the same name in clips.
        soundName = spawnedSequence.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name;
        sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(soundName));
        bad = 0;
        clickedSide = -1;
    }

    void D_ElementSort_ColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
       
        if(other.tag == "wall")
        {
                
            asked++;
            // The round is good only if the last click was on the side equal to the set index.
            StartCoroutine(ResetRoutine(baseRandomizer.randomRule.getLastBlock() == clickedSide));
        }
    }
    
    void OnScreenClick(int side)
    {
        if ( !sManager.IsPlaying(clapFXSoundclip))
        {
            sManager.Play(clapFXSoundclip);
        }
        
        clickedSide = side;

        // Side 0 opens to -90 degrees and side 1 to +90.
        float angle = side == 0 ? -90 : 90;

        if (baseRandomizer.randomRule.getLastBlock() == clickedSide)
        {
            // Locking input keeps clickedSide on the correct side until ResetRoutine unlocks it.
            canClick = false;
            
            Doors[side].transform.DORotate(new Vector3(0, 0, angle), 0.5f).SetEase(Ease.Linear);
        }
        else
        {
           if(bad == 0)
           {
               angle = side == 0 ? -40 : 40;

               // The wiggle goes to ±40 degrees in 0.25 s, then returns to this captured angle in
               // a second tween delayed by 0.25 s.
               float def = Doors[side].transform.eulerAngles.z;

               Doors[side].transform.DORotate(new Vector3(0, 0, angle), 0.25f);
               Doors[side].transform.DORotate(new Vector3(0, 0, def), 0.5f).SetDelay(0.25f);

               bad = 1;
               Debug.Log("Bad!");
               badFXSoundclip.Play();

               if (lifeHud != null)
               {
                   // Each penalised round removes one life. When none are left the game ends with
                   // die(0).
                   if (lifeHud.decreaseLifes() <= 0)
                   {
                       Debug.Log("END GAME BAD!");
                       die(0);
                   }
               }
           }
        }
    }

    IEnumerator ResetRoutine (bool good)
    {
        if (spawnedSequence != null)
            Destroy(spawnedSequence.gameObject);
        
        // All doors tween back to their rest angles in 0.5 s, which the next line waits for.
        for (int i = 0; i < Doors.Length; i++)
        {
            Doors[i].transform.DORotate(new Vector3(0, 0, defaultDoorsRotations[i]), 0.5f);
        }
        
        yield return new WaitForSeconds(0.5f);
        
        sManager.CleanUp();

        if (good)
        {
            goodFXSoundclip.Play();
            Debug.Log("Good!");
        }
        
        // Waits half the length of the good clip or the bad clip before moving on.
        yield return new WaitForSeconds( good ? goodFXSoundclip.Clip.length / 2 : badFXSoundclip.Clip.length / 2);

        // asked was already incremented in the collider handler, so with toAsk 3 the third wall
        // hit ends the game with die(1).
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(1);
        }
        else
        {
            canClick = true;
            Spawn();
        }
        
    }
}
