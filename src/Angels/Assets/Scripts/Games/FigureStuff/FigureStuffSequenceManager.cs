/*
 * Runs the figure counting game across the FigureStuffController steps in order.
 * DisplayRandomFigure picks a figure set and an item in it, starts its FigureElement, resets every
 * controller and calls MoveNext. MoveNext hands the element to the next controller and shows its
 * ladder. A right answer spawns stars, and when they finish that controller's ladder is hidden,
 * whose OnStuffComplete calls MoveNext again. After the last controller, MoveNext counts the
 * question and either ends with die(1) at toAsk or calls Desintegrate on the element. That
 * element's OnReady is subscribed to DisplayRandomFigure.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Scripts.Interface;
using UnityEngine;
using EduUtils.Sound;

public class FigureStuffSequenceManager : MainGameScript
{
    [Header("General References")] 
    public LifeHUD lifeHud;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ParticleSystemCleaner starsFXParticles;
    public FigureStuffController[] figureStuffControllers;
    public EduUtils.Visual.ObjectSequence figureSet_Sequence;

    public int toAsk;
    public int asked;
    
    private ObjectSequence figureSet_CurrentChildSequence;
    private Randomizer setSequenceRandomizer ;
    private FigureStuffController target;
    private FigureElement figureElement;
    /// <summary>
    /// Index of the next controller to activate. It runs from 0 up to
    /// figureStuffControllers.Length.
    /// </summary>
    private int currentActivedStuff;

    SoundManager sManager;
    SoundClip goodFXSoundclip;
    SoundClip badFXSoundclip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");

        foreach (var f in figureStuffControllers)
        {
            f.OnStuffComplete += MoveNext;
            f.OnGoodTargetClick += FigureStuff_OnGoodTargetClick;
        }
        
        setSequenceRandomizer = new Randomizer(figureSet_Sequence.children);
        
        DisplayRandomFigure();
    }

    void FigureStuff_OnGoodTargetClick(FigureStuffController target,ObjectSequence sequenceTarget, bool good)
    {   
        sManager.CleanUp();

        if (!good)
        {
            // A wrong square's collider is disabled so it can't be clicked again until the
            // controller's Reset re-enables it.
            sequenceTarget.GetComponent<BoxCollider2D>().enabled = false;
            badFXSoundclip.Play();
                if (lifeHud != null)
                {
                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD!");
                        die(0);
                    }
                }
        }
        else
        {   
            // Remembered so the particle callback knows which controller's ladder to hide.
            this.target = target;
            goodFXSoundclip.Play();
            // Starts corrects animations.
            Instantiate(starsFXParticles, target.transform.position, Quaternion.identity).ParticleSystemDone += FigureStuffSequenceManager_ParticleSystemDone;
        }
    }

    void FigureStuffSequenceManager_ParticleSystemDone(ParticleSystemEvent target)
    {
        this.target.HideLadder();
    }
    
    void MoveNext()
    {
        // With two controllers, the third call lands here after both have been answered.
        if (currentActivedStuff >= figureStuffControllers.Length)
        {
            asked++;
            Debug.Log("END CURRENT STUFF");

            if (asked >= toAsk)
            {
                Debug.Log("END GAME GOOD!");
                die(1);
                return;
            }
            else
            {
                figureElement.Desintegrate();
            }
            
        }
        else
        {
            FigureStuffController target = figureStuffControllers[currentActivedStuff];
            target.currentActivedElement = figureSet_CurrentChildSequence.CurrentChild.GetComponent<FigureElement>();
            target.DisplayLadder();
            currentActivedStuff++;
        }
    }

    void DisplayRandomFigure()
    {
        // Once every set has been used, the rule is reset and the method recurses, so sets start
        // repeating.
        if (!setSequenceRandomizer.randomRule.hasNumbersLeft())
        {
            setSequenceRandomizer.randomRule.Reset();
            DisplayRandomFigure();
            return;
        }
        else
        {
            if (asked >= toAsk)
            {
                Debug.Log("END GAME GOOD!");
                die(1);
                return;
            }
            
            figureSet_Sequence.setCurrentChildIndex(setSequenceRandomizer.getRandom());
            figureSet_CurrentChildSequence = figureSet_Sequence.CurrentChild.GetComponent<ObjectSequence>();
            // The item within the set is chosen by a fresh randomizer each time, independent of
            // earlier questions.
            Randomizer itemRandomizer = new Randomizer(figureSet_CurrentChildSequence.children);
            figureSet_CurrentChildSequence.setCurrentChildIndex(itemRandomizer.getRandom());
            
            
            figureElement = figureSet_CurrentChildSequence.CurrentChild.GetComponent<FigureElement>();
            figureElement.Start();
            
            // Subscribed on each new element, so that element's OnReady starts the next figure.
            figureElement.OnReady += DisplayRandomFigure;


        }
        
        // Each figure starts again from the first controller, with all squares re-enabled and
        // number displays hidden.
        currentActivedStuff = 0;
        
        foreach (var f in figureStuffControllers)
        {
            f.Reset();
        }
        
        MoveNext();
    }
}
