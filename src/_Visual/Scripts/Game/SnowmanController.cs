/*
 * Snowman whose Activate plays a squash-and-jump and raises OnActionComplete when the jump lands.
 */
using DG.Tweening;
using UnityEngine.Events;

public class SnowmanController : Snowman
{
	[UnityEngine.Header("JUMP SETTINGS")]
	public float jumpDuration;
	public float jumpPower;
	public float jumpValue;
	public Ease jumpMode;

	[UnityEngine.Header("SCALE SETTINGS")]
	public float scaleDuration;
	public float scaleValue;
	public Ease scaleMode;

	public override event UnityEngine.Events.UnityAction<Snowman> OnActionComplete;

	

	public override void Activate()
	{
		DoSnowmanAnimation();

	}

	public void DoSnowmanAnimation()
	{
		// inTransition stays true until the rescale ends, so repeated activations within 2 ×
		// scaleDuration are ignored.
		if (inTransition || !interactable)
			return;
		
		inTransition = true;
		transform.DOScaleY(scaleValue, scaleDuration).SetEase(scaleMode);
		transform.DOScaleY(1, scaleDuration).SetDelay(scaleDuration).SetEase(scaleMode).OnComplete(() =>
		{
			inTransition = false;

		});
		// The single jump starts halfway into the squash (0.1 s in when scaleDuration is 0.2) and
		// lands at y = jumpValue.
		transform.DOJump(new UnityEngine.Vector3(transform.position.x, jumpValue, 0), jumpPower, 1, jumpDuration).SetDelay(scaleDuration / 2).SetEase(jumpMode).OnComplete(() =>
		{

			if (OnActionComplete != null)
				OnActionComplete(this);
		});
	}


}
