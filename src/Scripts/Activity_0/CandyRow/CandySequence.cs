using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

/// <summary>A candy; its colours are its children (colour = CurrentChildIndex). It lies under a
/// CandySequenceRow and needs a Collider2D on its root: a mouse press selects it through its row.</summary>
public class CandySequence : ObjectSequence
{
	public CandySequenceRow atachedRow;
	/// <summary>Place in the row, 0-4; 2 is the middle.</summary>
	public int candyPosition;
	public float switchDuration = 0.4f;
	public float selectedScale = 1.2f;

	bool selected;

	void Awake()
	{
		if (atachedRow == null)
			atachedRow = FindRow();
		gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += Candy_MouseEvent;
	}

	void Candy_MouseEvent(ObjectSequence target, MouseEventType type)
	{
		if (type != MouseEventType.DOWN || atachedRow == null || atachedRow.gameIsDead)
			return;
		if (!selected)
		{
			selected = true;
			transform.localScale = transform.localScale * selectedScale;
		}
		atachedRow.SelectCandy(this);
	}

	public void Deselect()
	{
		if (!selected)
			return;
		selected = false;
		transform.localScale = transform.localScale / selectedScale;
	}

	/// <summary>Moves to where other is now, through middlePoint (a world point) unless it is zero; then
	/// takes its new parent's row, which raises OnElementsSwitchDone.</summary>
	public void SwitchPosition(Transform other, Vector3 middlePoint)
	{
		Vector3 to = other.position;
		transform.DOKill();
		if (middlePoint == Vector3.zero)
		{
			transform.DOMove(to, switchDuration).OnComplete(SwitchDone);
			return;
		}
		transform.DOMove(middlePoint, switchDuration / 2).OnComplete(() =>
			transform.DOMove(to, switchDuration / 2).OnComplete(SwitchDone));
	}

	void SwitchDone()
	{
		atachedRow = FindRow();
		if (atachedRow != null)
			atachedRow.RaiseElementsSwitchDone();
	}

	CandySequenceRow FindRow()
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			CandySequenceRow row = t.GetComponent<CandySequenceRow>();
			if (row != null)
				return row;
		}
		return null;
	}
}
