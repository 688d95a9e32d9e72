/*
 * Runs a face puzzle. Each round hides one part of the main face behind a question mark and shows
 * candidate pieces of that same part taken from different faces. Exactly one candidate comes from
 * the shown face. Clicking it plays stars and a sound, and DoAnswerFade swaps the question mark
 * for the real part before PutQuestion starts the next round. A wrong piece costs a life once per
 * piece per round. Clicks are blocked until DoInitialFadeIn finishes and again while the answer
 * fades. After Rounds rounds, PutQuestion ends the game with die(1).
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Scripts.Interface;
using UnityEngine;
using EduUtils.Sound;


public class FacePuzzleGame : MainGameScript
{
     public LifeHUD lifeHud;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ParticleSystemCleaner goodStarsFX;
    public FacePiece[] mainFace;
    public FacePiece[] pieces;
    [Range (1,4)]
    public int Rounds=2;
    [ReadOnly]
    public int asked;
    
    /// <summary>
    /// faceQuestionRandom picks which face is shown. partRandom picks, semi-randomly, which
    /// main-face part becomes the question.
    /// </summary>
    private Randomizer faceQuestionRandom;
    private Randomizer partRandom;
    
    private int faceIndex;
    private int partIndex;
    private bool canClick;
    private SoundClip goodFXSoundClip;
    private SoundClip badFXSoundClip;
    /// <summary>
    /// Wrong pieces already clicked this round, so each one costs a life only once. PutQuestion
    /// replaces the list.
    /// </summary>
    private List<GameObject> clickedParts;
    
    public void Start()
    {
        faceQuestionRandom = new Randomizer(mainFace[0].face.GetSavedComponentAt<ObjectSequence>(0).children);
        partRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(mainFace);
        
        foreach (var p in pieces)
        {
            p.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoPieceClick;
        }
        
        goodFXSoundClip = SoundManager.getInstance().addSound(goodFXClip, "SFX");
        badFXSoundClip = SoundManager.getInstance().addSound(badFXClip, "SFX");
        
       PutQuestion();
    }

    void DoPieceClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            if (canClick != true) { return; }
            if (gameIsDead) { return; }

            FacePiece piece = target.GetComponent<FacePiece>();

            // Every piece already shows the question's part type, so only the face index inside
            // that part has to match.
            if (piece.face.GetCurrentSavedComponent<ObjectSequence>().CurrentChildIndex == faceIndex)
            {
                #region CorrectAnswer

                Instantiate(goodStarsFX, target.transform.position, Quaternion.identity);

                goodFXSoundClip.Play();

                FacePiece questionPiece = null;

                // The question slot is found by its active question mark, and input is locked only
                // when one is found.
                foreach (FacePiece fp in mainFace)
                {
                    if (fp.isQuestion)
                    {
                        canClick = false;
                        questionPiece = fp;
                    }
                }

                if (questionPiece == null)
                    Debug.LogError("Somethign went wrong! No question found on main face.");

                StartCoroutine(DoAnswerFade(questionPiece, piece));

                #endregion
            }
            else
            {
                #region WrongAnswer
                // Penalties and the repeat-click check run only when lifeHud is set. A losing
                // click returns before the bad sound plays.
                if (lifeHud != null)
                {
                    if(clickedParts.Contains(target))
                    {
                        return;   
                    }
                    else
                    {
                        clickedParts.Add(target);           
                    }

                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD!");
                        die(0);
                        return;
                    }

                    badFXSoundClip.Play();
                }

                #endregion
            }
        }
    }

    void PutQuestion()
    {
        // asked counts rounds already started, so with Rounds 2 the third call ends the game.
        if (asked >= Rounds)
        {
            Debug.Log("end game good");
            die(1);

            return;
         }   

        List<SpriteRenderer> showRenderers = new List<SpriteRenderer>();

        // Every main-face part from the previous round is restored before the new question part is
        // chosen.
        foreach (FacePiece fp in mainFace)
        {
            fp.questionMark.SetActive(false);
            fp.face.gameObject.SetActive(true);
        }

        #region Initialize
        faceIndex = faceQuestionRandom.getRandom();
        partIndex = partRandom.getRandom();
        #endregion


        #region Set up main face
        mainFace[partIndex].face.gameObject.SetActive(false);
        mainFace[partIndex].questionMark.SetActive(true);
        mainFace[partIndex].UpdateRenderer();

        FacePiece p = null;

        for (int i = 0; i < mainFace.Length; i++)
        {
            p = mainFace[i];
            // The hidden part is also set to faceIndex, so revealing it later shows the matching
            // face.
            p.face.GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(faceIndex);
            p.UpdateRenderer();
            showRenderers.Add(p.currentRenderer);
        }
        #endregion

        #region Randomize other face parts
        // A fresh randomizer with faceIndex blocked supplies the three other faces. The array is
        // then shuffled so the right face lands in a random slot.
        Randomizer currentFaceRandomizer = new Randomizer(mainFace[0].face.GetSavedComponentAt<ObjectSequence>(0).children);
        currentFaceRandomizer.randomRule.addBlock(faceIndex);

        int[] randomFaces = new int[4];

        randomFaces[0] = faceIndex;

        for (int i = 1; i < 4; i++)
            randomFaces[i] = currentFaceRandomizer.getRandom();

        ArrayUtils.randomize(ref randomFaces);

        for (int i = 0; i < pieces.Length; i++)
        {
            FacePiece currPiece = pieces[i];
            currPiece.questionMark.SetActive(false);
            // Each piece first selects the question's part type and then a face within that part.
            currPiece.face.setCurrentChildIndex(partIndex);
            currPiece.face.GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(randomFaces[i]);
            currPiece.UpdateRenderer();
            showRenderers.Add(currPiece.currentRenderer);
        }
        #endregion

        StartCoroutine(DoInitialFadeIn(showRenderers));
        asked++;
        clickedParts = new List<GameObject>();
    }

    IEnumerator DoAnswerFade(FacePiece questionPiece, FacePiece answerPiece)
    {
        // The question mark fades out in 0.7 s and the real part replaces it, starting transparent
        // and fading in while the clicked piece fades out. After a further 1.2 s the next question
        // starts.
        Color transparent = Color.white;
        transparent.a = 0;

        questionPiece.currentRenderer.DOColor(transparent, 0.7f).SetEase(Ease.Linear);
        
        yield return new WaitForSeconds(0.7f);

        questionPiece.questionMark.SetActive(false);
        questionPiece.face.gameObject.SetActive(true);
        questionPiece.UpdateRenderer();
        questionPiece.currentRenderer.color = transparent;

        questionPiece.currentRenderer.DOColor(Color.white, 0.7f).SetEase(Ease.Linear);

        answerPiece.currentRenderer.DOColor(transparent, 0.7f).SetEase(Ease.Linear);

        yield return new WaitForSeconds(1.2f);

        PutQuestion();
    }

    IEnumerator DoInitialFadeIn(List<SpriteRenderer> renderers)
    {
        Color transparent = Color.white;
        transparent.a = 0;
       
        // All sprites are made transparent at once, then faded in one after another, 0.3 s each.
        // Eight renderers means about 2.4 s before clicks are allowed.
        foreach (SpriteRenderer r in renderers)
            r.color = transparent;

        for (int i = 0; i < renderers.Count; i++)
        {
            renderers[i].DOColor(Color.white, 0.3f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.3f);
        }
        
        canClick = true;
    }

   

}
