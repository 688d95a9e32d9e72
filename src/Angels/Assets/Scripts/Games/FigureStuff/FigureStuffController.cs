/*
 * Drives one counting step for a figure. A ladder of numbered squares slides in, and the player
 * clicks the number equal to how many figures of figureType currentActivedElement holds. Every
 * click is reported through OnGoodTargetClick with a right/wrong flag. A right click locks input
 * and shows that number on the figure. HideLadder slides the ladder back and raises
 * OnStuffComplete. The caller must set currentActivedElement before DisplayLadder, and Reset
 * re-enables the squares and hides the number between figures.
 */
using System.Linq;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class FigureStuffController : MonoBehaviour
{
    /// <summary>
    /// The enum's order is used as the index into FiguresCountArray.
    /// </summary>
    public enum FigureType
    {
        SQUARE,
        CIRCLE,
        TRIANGLE,
        RECTANGLE
    }

    [Header("General References")] 
    public GameObject numbersLadder;
    [ReadOnly]
    public FigureElement currentActivedElement;
    public ObjectSequence[] squareButtonsSequence;

    [Space(10)]
    [Header("Settings")]
    public Ease moveType = Ease.Linear;
    public FigureType figureType = FigureType.TRIANGLE;
    public float moveDuration;

    private ObjectSequence figureSequence;
    private ObjectSequence figureNumber;

    private bool interactable;

    private float start_Y;

    public event UnityAction OnStuffComplete = delegate { };
    public event UnityAction<FigureStuffController,ObjectSequence,bool> OnGoodTargetClick = delegate { };
    public event UnityAction OnFigureOver = delegate { };
    
    // Unity Callbacks

    private void Awake()
    {
        if (Application.isPlaying)
        {
            foreach (var square in squareButtonsSequence)
            {
                square.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent +=
                    OnSquareSequenceClick;
            }
            
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
            
            // Square i shows child i and stands for the number i + 1, so index 2 means 3.
            for (int i = 0; i < squareButtonsSequence.Length; i++)
            {
                squareButtonsSequence[i].setCurrentChildIndex(i);
            }
            
            start_Y = numbersLadder.transform.localPosition.y;
            
            figureSequence = transform.GetChild(0).GetComponent<ObjectSequence>();
            // The last ObjectSequence found under the figure is taken as its number display.
            figureNumber = figureSequence.GetComponentsInChildren<ObjectSequence>().Last();
            figureNumber.gameObject.SetActive(false);
        }
    }

    // Internal Methods

    void OnSquareSequenceClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            if (interactable)
            {
                // Hover tweens are killed first. The click pulse scales up to 1.2 in 0.15 s, then
                // back to 1 after a 0.15 s delay.
                target.transform.DOKill();
                target.transform.DOScale(1.2f, 0.15f).SetEase(Ease.OutBack);

                // Raised for right and wrong clicks alike. The flag is true when the square's
                // number equals the figure count.
                OnGoodTargetClick(this,target,target.CurrentChildIndex+1 == currentActivedElement.FiguresCountArray[(int)figureType] );
                
                target.transform.DOScale(1f, 0.15f).SetDelay(0.15f).SetEase(Ease.OutBack);
                
                if (target.CurrentChildIndex + 1 == currentActivedElement.FiguresCountArray[(int) figureType])
                {
                    interactable = false;
                    figureNumber.gameObject.SetActive(true);
                    // The number display uses the same child index as the clicked square.
                    figureNumber.setCurrentChildIndex(target.CurrentChildIndex);   
                }
            }
        }

        if (type == MouseEventType.ENTER)
        {
            OnFigureOver();
            target.transform.DOKill();
            target.transform.DOScale(1.05f, 0.25f);
            target.transform.DORotate(new Vector3(0, 0, Random.Range(-10f, 10f)), 0.25f).SetEase(Ease.OutBack);
        }
        
        if (type == MouseEventType.EXIT)
        {
            target.transform.DOKill();
            target.transform.DOScale(1f, 0.25f);
            target.transform.DORotate(Vector3.zero, 0.25f).SetEase(Ease.OutBack);
        }
    }

    // Public Methods

    public void Reset()
    {
        figureNumber.gameObject.SetActive(false);
        
        foreach (var square in squareButtonsSequence)
        {
            square.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    public void DisplayLadder()
    {
        // interactable turns true only when the ladder reaches y = -4.66, so clicks during the
        // slide-in are ignored.
        numbersLadder.transform.DOLocalMoveY(-4.66f, moveDuration)
            .SetEase(moveType).OnComplete(()=>
                {
                    interactable = true;
                });
    }

    public void HideLadder()
    {
        // Slides back to the y stored in Awake. OnStuffComplete fires only after the tween
        // completes.
        numbersLadder.transform.DOLocalMoveY(start_Y, moveDuration)
            .SetEase(moveType).OnComplete(()=> 
            {
                OnStuffComplete();
            });
    }
}
