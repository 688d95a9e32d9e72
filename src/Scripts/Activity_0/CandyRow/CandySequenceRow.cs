using UnityEngine;
using UnityEngine.Events;

/// <summary>The candies of a row.</summary>
[System.Serializable]
public class CandyRowArray
{
	public CandySequence[] elements = new CandySequence[0];
}

/// <summary>A row of candies (its children); passes on clicks on its candies and the end of switches.</summary>
public class CandySequenceRow : MonoBehaviour
{
	public int rowIndex;
	public bool isMidRow;
	/// <summary>Points a candy passes when it changes rows.</summary>
	public Transform[] midPoints;
	public CandyRowArray candyRowArray = new CandyRowArray();
	public bool gameIsDead;

	public event UnityAction<CandySequence> OnCandySelect;
	public event UnityAction OnElementsSwitchDone;

	void Awake()
	{
		if (candyRowArray == null)
			candyRowArray = new CandyRowArray();
		if (candyRowArray.elements == null || candyRowArray.elements.Length == 0)
			candyRowArray.elements = GetComponentsInChildren<CandySequence>(true);
	}

	internal void SelectCandy(CandySequence candy)
	{
		if (!gameIsDead)
			OnCandySelect?.Invoke(candy);
	}

	internal void RaiseElementsSwitchDone()
	{
		OnElementsSwitchDone?.Invoke();
	}
}
