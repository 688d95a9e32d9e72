/*
 * Runs a candy-swapping puzzle. Each CandySequenceRow reports clicked candies and finished swaps
 * to this controller. The controller pairs two clicks, checks that the candies are adjacent, and
 * swaps them both in the rows' element arrays and in the scene hierarchy. A swap is allowed only
 * between neighbouring positions in one row, or between position 2 of two rows whose rowIndex
 * differs by one. After a swap finishes, Update checks whether every row's candies all show one
 * child index; if so it freezes the rows and raises OnGameDone.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using Scripts.Interface;
using UnityEngine.Events;
using EduUtils.Sound;

public class CandyRowController : MonoBehaviour
{

    public AudioClip clickFXClip;
    public AudioClip swapFXClip;
    public AudioClip badSwapFXClip;
    public CandySequenceRow[] rows;
    public CandySequence firstCandy;
    public CandySequence secondCandy;

    private bool done = false;
    private SoundManager sManager;
    private SoundClip clickFXSoundclip;
    private SoundClip swapFXSoundclip;

    public event UnityAction OnGameDone;
    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXSoundclip = sManager.addSound(clickFXClip, "SFX");
        swapFXSoundclip = sManager.addSound(swapFXClip, "SFX");

        // Each listed row feeds its selection and swap-finished events into this controller; rows
        // missing from the array are neither swapped through it nor checked by allRowsSorted.
        foreach (CandySequenceRow r in rows)
        {
            r.OnCandySelect += CandyRow_OnCandySelect;
            r.OnElementsSwitchDone += CandyRow_OnElementsSwitchDone;
        }
    }

    private bool checkRows = false;
    private void CandyRow_OnElementsSwitchDone()
    {
        checkRows = true;
    }

    public void Update()
    {
        if (done)
            return;
        // checkRows is set only when a row finishes a switch, so sorting is tested once per
        // finished swap rather than every frame.
        if (checkRows)
        {
            if (allRowsSorted())
            {
                foreach (CandySequenceRow r in rows)
                {
                    r.gameIsDead = true;
                }
                // done short-circuits Update from then on, so OnGameDone cannot fire twice.
                done = true;
                Debug.Log("GAME DONE!");
                OnGameDone?.Invoke();
            }
            else
            {
                // An unsorted board is not checked again until another swap finishes.
                checkRows = false;
            }
        }
    }
    private bool allRowsSorted()
    {
        for (int i = 0; i < rows.Length; i++)
        {
            // Candies are read from the row's current children, so a candy moved into another row
            // by a cross-row swap is counted in its new row.
            CandySequence[] _candies = rows[i].GetComponentsInChildren<CandySequence>();
            if (candiesAreEquals(_candies) == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Compares every candy's CurrentChildIndex with the first candy's: 2,2,2 returns true and
    /// 2,2,1 returns false. An empty or one-element array skips the loop and counts as equal.
    /// </summary>
    bool candiesAreEquals(CandySequence[] candies)
    {
        float value = -1;
        for (int i = 0; i < candies.Length - 1; i++)
        {
            if (value == -1)
                value = candies[i].CurrentChildIndex;
            if (candies[i + 1].CurrentChildIndex != value)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The first click stores the candy and plays the click sound, and the second completes the
    /// pair. Clicking the same candy twice cancels the selection. A completed pair is deselected
    /// and cleared whether or not a swap happened.
    /// </summary>
    private void CandyRow_OnCandySelect(CandySequence candy)
    {
        if (firstCandy == null)
        {
            firstCandy = candy;
            clickFXSoundclip.Play();
        }
        else
        {
            secondCandy = candy;
        }



        if (firstCandy == secondCandy)
        {
            firstCandy.Deselect();
            secondCandy.Deselect();
            firstCandy = null;
            secondCandy = null;
            return;
        }


        if (firstCandy != null && secondCandy != null)
        {
            //Same row Swipe
            if (firstCandy.atachedRow == secondCandy.atachedRow)
            {
                int firstIndex = firstCandy.candyPosition;
                int secIndex = secondCandy.candyPosition;
                // Positions must be exactly one apart: 3 and 4 give dif -1 and swap, while 2 and 4
                // give -2 and are ignored.
                int dif = firstIndex - secIndex;
                if (dif == -1 || dif == 1)
                {
                    firstCandy.candyPosition = secIndex;
                    secondCandy.candyPosition = firstIndex;
                    SwapElements(true);
                }
            }
            else
            {
                int dif = firstCandy.atachedRow.rowIndex - secondCandy.atachedRow.rowIndex;
                if (dif == -1 || dif == 1)
                {
                    // candyPosition is left unchanged here because both candies stay at position
                    // 2.
                    if ((firstCandy.candyPosition == 2 && secondCandy.candyPosition == 2))
                    {
                        SwapElements(false);
                    }
                }
            }
            firstCandy.Deselect();
            secondCandy.Deselect();
            firstCandy = null;
            secondCandy = null;
        }
    }

    /// <summary>
    /// middlePoint stays Vector3.zero for same-row swaps and is passed to SwitchPosition as given.
    /// </summary>
    private void SwapElements(bool sameRow)
    {
        swapFXSoundclip.Play();
        // In a same-row swap this loop exchanges both references in the shared array. In a
        // cross-row swap it finds only firstCandy and replaces it with secondCandy.
        for (int i = 0; i < firstCandy.atachedRow.candyRowArray.elements.Length; i++)
        {
            if (firstCandy.atachedRow.candyRowArray.elements[i] == firstCandy)
            {
                firstCandy.atachedRow.candyRowArray.elements[i] = secondCandy;
            }
            else if (firstCandy.atachedRow.candyRowArray.elements[i] == secondCandy)
            {
                firstCandy.atachedRow.candyRowArray.elements[i] = firstCandy;
            }
        }

        // In a cross-row swap the second row's array still holds secondCandy, so this loop
        // replaces it with firstCandy.
        for (int i = 0; i < secondCandy.atachedRow.candyRowArray.elements.Length; i++)
        {
            if (!sameRow && secondCandy.atachedRow.candyRowArray.elements[i] == secondCandy)
            {
                secondCandy.atachedRow.candyRowArray.elements[i] = firstCandy;
            }
        }
        // Both values are read before reparenting, so firstIndex is firstCandy's slot in its
        // original parent.
        Transform firstParent = firstCandy.transform.parent;
        int firstIndex = firstCandy.transform.GetSiblingIndex();

        Vector3 middlePoint = Vector3.zero;

        if (!sameRow)
        {
            // If the first candy is in a mid row, its midPoints[0] is used when the partner is
            // higher and midPoints[1] otherwise. If only the second row is a mid row, the first
            // row's midPoints[0] is used; otherwise the second row's midPoints[0].
            if (firstCandy.atachedRow.isMidRow)
            {
                if (secondCandy.transform.position.y > firstCandy.transform.position.y)
                {
                    middlePoint = firstCandy.atachedRow.midPoints[0].localPosition;
                }
                else
                {
                    middlePoint = firstCandy.atachedRow.midPoints[1].localPosition;
                }
            }
            else if (secondCandy.atachedRow.isMidRow)
            {
                middlePoint = firstCandy.atachedRow.midPoints[0].localPosition;
            }
            else
            {
                middlePoint = secondCandy.atachedRow.midPoints[0].localPosition;
            }
            firstCandy.transform.SetParent(secondCandy.transform.parent);
            firstCandy.transform.SetAsLastSibling();

            secondCandy.transform.SetParent(firstParent);
            secondCandy.transform.SetAsLastSibling();
        }

        firstCandy.transform.SetSiblingIndex(secondCandy.transform.GetSiblingIndex());
        secondCandy.transform.SetSiblingIndex(firstIndex);

        firstCandy.SwitchPosition(secondCandy.transform, middlePoint);
        secondCandy.SwitchPosition(firstCandy.transform, middlePoint);
    }



}
