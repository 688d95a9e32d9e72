/*
 * Runs the flag word round. It registers the sound effects, subscribes to the FlagSpawner and
 * starts it. A correct click plays a star effect chosen by the clicked index. When that effect
 * finishes, asked rises, and the game either ends with die(1) after toAsk rounds or the spawner
 * swaps in a new flag. A wrong click costs a life and calls die(0) when none remain.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Common;
using EduUtils.Sound;
using EduUtils.Events;
using Scripts.Interface;


public class R_WordMainController : MainGameScript
{

    [Header("References")]
    public LifeHUD lifeHud;

    public AudioClip goodFXClip;
    public AudioClip badFXClip;

    public ParticleSystemCleaner[] starsParticleFX;

    public FlagSpawner flagSpawner;

    [Header("Settings")]
    public int toAsk;

    [ReadOnly]
    public int asked;

    private SoundManager sManager;
    private SoundClip goodFXSoundclip;
    private SoundClip badFXSoundclip;

    public void Start()
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();


        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");

        flagSpawner.handleFlagEvent += FlagSpawner_handleFlagEvent;
        flagSpawner.Initialize();

    
    }

    private void FlagSpawner_handleFlagEvent(bool goodClick, int index, GameObject target)
    {

        // Each clicked object answers only once, and it must carry a Collider2D.
        target.GetComponent<Collider2D>().enabled = false;

        sManager.CleanUp();

        if (goodClick)
        {
          
            goodFXSoundclip.Play(); 
            // starsParticleFX needs an entry for every clickable index.
            Instantiate(starsParticleFX[index], Vector3.zero, Quaternion.identity).ParticleSystemDone += R_WordMainController_ParticleSystemDone;


        }
        else
        {

            badFXSoundclip.Play();

            if(lifeHud != null)
            {
                if (lifeHud.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");
                    die(0);
                }
            }

            
        }


    }

    private void R_WordMainController_ParticleSystemDone(ParticleSystemEvent target)
    {        
        sManager.CleanUp();
       
        // Example: with toAsk 3, the third finished effect makes asked 3 and ends the game.
        asked++;
        if (asked >= toAsk)
        {
            Debug.Log("GAME DONE");         
           
            die(1);


            return;
        }

        flagSpawner.Reset();
    }
}
