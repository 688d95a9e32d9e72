/*
 * Runs a bus round game. A voice clip asks a question, the player hides kid objects to load them
 * onto the bus, and then clicks the traffic light to check the count. Start registers sounds and
 * mouse handlers and calls Ask, which picks a question, plays its clip and drives the bus to
 * stationX. Bus_OnPointReached closes the loop: arriving at the station unlocks clicks, and
 * arriving at endX resets the bus and asks again. Clicks are ignored while bus.busState is MOVING,
 * and canClick gates the light between answers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;
using UnityEngine.Events;

public class BusGameManaager : Scripts.Interface.MainGameScript
{
    /// <summary>
    /// The position of each question is the kid count the light click accepts as correct. It is
    /// also the index into busSoundClips, so busClips must follow the same order.
    /// </summary>
    private string[] questions = new string[]
    {
        "Autobuzul nu mai are niciun loc liber.", //0
        "Un singur loc liber este în autobuz.", //1
        "În autobuz sunt două locuri libere.", //2
        "Mai sunt disponibile 3 locuri în autobuz.", //3
        "Autobuzul are 4 locuri libere." //4
    };

    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public AudioClip clickFXClip;
    public LifeHUD lifeHud;
    public ParticleSystemCleaner starsFX;

    public AudioClip[] busClips;
    private Randomizer questionRandomnes;
    private SoundManager sManager;
    private List<SoundClip> busSoundClips;
    private SoundClip goodFXSoundclip;
    private SoundClip badFXSoundclip;
    private SoundClip clickFXSoundclip;
    public GameObject trafficLight;
    public GameObject[] kids;
    public GameObject reload;
    public GameObject relistenButton;
    public ObjectSequence lightSequence;

    public float stationX;
    public float endX;

    /// <summary>
    /// Number of kids loaded this round, reset to 0 in Ask and shown on the bus through SetNumber.
    /// </summary>
    private int addedKids = 0;
    public Bus bus;

    /// <summary>
    /// Kids hidden this round, kept so a reload can show them again. Ask recreates the list, and
    /// Start calls Ask before any kid click can arrive.
    /// </summary>
    private List<GameObject> lastClickedKids;
    private bool canClick = true;

    public void Start()
    {
        SoundManager.reset(); //reset any sound managers in the game
        sManager = SoundManager.getInstance();
        busSoundClips = sManager.addSounds(busClips, "VOICE");
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");
        clickFXSoundclip = sManager.addSound(clickFXClip, "SFX");

        //randomizer
        questionRandomnes = new Randomizer(questions);

        //traffic light
        trafficLight.AddComponent<MouseEventSystem>().MouseEvent += OnLightClick;
      
        foreach (GameObject kid in kids)
        {
            kid.AddComponent<MouseEventSystem>().MouseEvent += OnKidClick;
        }

        // reload
        reload.AddComponent<MouseEventSystem>().MouseEvent += DoReload;
        //listen again
        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

        //busEvents
        bus.OnPointReached += Bus_OnPointReached;
        
        Ask(false);
    }

    private void DoRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            // Replays the current question's clip, but not while the bus drives or while the clip
            // is still playing, so repeated taps do not stack it.
            if (bus.busState != Bus.BusState.MOVING)
            {
                if (!sManager.IsPlaying(busSoundClips[questionRandomnes.randomRule.getLastBlock()]))
                    sManager.Play(busSoundClips[questionRandomnes.randomRule.getLastBlock()]);
            }
        }
    }

    private void DoReload(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (bus.busState == Bus.BusState.MOVING)
            {
                return;
            }

            // Shows the hidden kids again, then drives the bus off with reload true so Ask repeats
            // the same question instead of drawing a new one.
            ResetLastKids();
            bus.MoveBus(endX, true);
        }
    }

    private void OnKidClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (bus.busState == Bus.BusState.MOVING)
            {
                return;
            }

            // Refuses a new kid once the bus number sequence is on its last child. With five
            // children, index 4 is the last, so no further kid is accepted.
            if (bus.busNumberSequence.CurrentChildIndex >= bus.busNumberSequence.children.Length-1) //if new kid number is bigger than number of child numbers
            {
                return;
            }

            if (clickFXSoundclip != null)
                clickFXSoundclip.Play();
            else
                Debug.LogError("clickFXSoundclip is not atached!");

            // Adding a kid re-enables the light, which is how the player gets another try after a
            // wrong answer.
            canClick = true;
            addedKids++;
            bus.SetNumber(addedKids);
            target.SetActive(false);
            lastClickedKids.Add(target);
        }
    }

    private void OnLightClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (!gameIsDead && canClick)
            {
                if (bus.busState == Bus.BusState.MOVING)
                {
                    return;
                }


                // getLastBlock is the index of the question just asked, compared here with the
                // bus's own count.
                if (bus.kidsCount == questionRandomnes.randomRule.getLastBlock()) //if right answer
                {
                    canClick = false;
                    // Set before the light sequence so that kid, reload and relisten clicks are
                    // refused during the 2.5 second delay before the bus actually starts.
                    bus.busState = Bus.BusState.MOVING;
                    Debug.Log("Good click");

                    if (goodFXSoundclip != null)
                        goodFXSoundclip.Play();
                    else
                        Debug.LogError("goodFXSoundclip is not atached!");

                    Instantiate(starsFX, Vector2.zero, Quaternion.identity);
                    StartCoroutine(lightCoroutine());
                }
                else
                {
                    // Locks the light until another kid is added or the bus is reloaded and
                    // reaches the station again, so one wrong count costs only one life.
                    canClick = false;
                    Debug.Log("Bad click" + "\nkids on bus: " + bus.kidsCount + "\nkids to be: " + questionRandomnes.randomRule.getLastBlock());
                    if (lifeHud != null)
                    {
                        if (lifeHud.decreaseLifes() <= 0)
                        {
                            Debug.Log("END GAME BAD!");
                            die(0);
                        }
                    }
                    else
                    {
                        Debug.LogError(typeof(LifeHUD) + " is not atached!");
                        Debug.Log("Bad kid selection!.. reload?");
                    }

                    if (badFXSoundclip != null)
                        badFXSoundclip.Play();
                    else
                        Debug.LogError("badFXSoundclip is not atached!");
                }
            }
        }
    }

    private IEnumerator lightCoroutine()
    {
        // Switches the light through children 1 and 2 with 1.5 s and 1 s pauses. It then sends the
        // bus to endX with reload false so Ask draws a new question.
        yield return new WaitForEndOfFrame();
        lightSequence.setCurrentChildIndex(1);
        yield return new WaitForSeconds(1.5f);
        lightSequence.setCurrentChildIndex(2);
        yield return new WaitForSeconds(1f);
        bus.MoveBus(endX, false);
    }

    private void Bus_OnPointReached(float X, bool reload)
    {
        // Reaching endX ends the round; any other reported point is taken as the station, where
        // clicks open again.
        if (X == endX)
        {
            bus.ResetBus();
            Ask(reload);
        }
        else
        {
            canClick = true;
            bus.busState = Bus.BusState.STAND;
        }
    }

    #region GameMethods

    public void Ask(bool reload)
    {
        if (gameIsDead)
        {
            return;
        }

        // A reload repeats the question even when the randomizer is spent. Otherwise an empty
        // randomizer means every question was answered, and the game is won.
        if (!reload && !questionRandomnes.randomRule.hasNumbersLeft())
        {
            Debug.Log("END GAME GOOD!");
            die(1);
            return;
        }

        // Runs before lastClickedKids is replaced, so kids hidden in the reloaded round are shown
        // again.
        if (reload)
        {
            ResetLastKids();
        }

        addedKids = 0;
        lastClickedKids = new List<GameObject>();
        lightSequence.setCurrentChildIndex(0);
        sManager.CleanUp();

        // A reload reuses the last drawn index, keeping the clip and the expected count unchanged.
        int index = (reload) ? questionRandomnes.randomRule.getLastBlock() : questionRandomnes.getRandom();
        busSoundClips[index].Play();
        bus.ResetBus();
        bus.MoveBus(stationX, false);
        Debug.Log(questions[index]);
    }

    private void ResetLastKids()
    {
        foreach (GameObject kid in lastClickedKids)
        {
            kid.SetActive(true);
        }

        // Puts the bus number display back to its first child.
        bus.busNumberSequence.setCurrentChildIndex(0);
    }
    #endregion
}
