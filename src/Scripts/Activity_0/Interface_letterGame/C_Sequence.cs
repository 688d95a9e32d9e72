/*
 * A clickable ObjectSequence that tweens into place and reports clicks. Move sets it to MOVING,
 * then to READY with OnReady when an entry tween ends, or destroys it when an exit tween ends.
 * Clicks count only in READY and report whether child index 0 is showing. SelfDestroy raises
 * OnDestroyEvent and then destroys the object, either at once or after 0.75 seconds.
 */
using EduUtils.Events;
using EduUtils.Visual;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine;
public class C_Sequence : ObjectSequence
{

    public float start_x;
    public float start_y;
    public State sequenceState;

    public enum State
    {
        IDLE,
        MOVING,
        READY
    }

    public event UnityAction<bool> OnDestroyEvent;
    public event UnityAction OnReady;
    public event UnityAction<bool> OnClick;

    public void Start()
    {
        if (Application.isPlaying)
        {
            gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += C_Sequence_MouseEvent;
        }
    }

    private void C_Sequence_MouseEvent(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (sequenceState != State.READY)
                return;
            OnClick?.Invoke(CurrentChildIndex == 0);
        }
    }

    public void Move(float x , float y ,float duration , Ease moveType, bool complete)
    {
        // An entry move first snaps to start_x, start_y. An exit move (complete) starts from the
        // current position and shrinks to half scale.
        if(!complete)
        transform.position = new  Vector3(start_x, start_y);
        sequenceState = State.MOVING;
        if (complete)
        {
            transform.DOScale(0.5f, duration);

        }
        transform.DOMove(new Vector3(x, y,0), duration).SetEase(moveType).OnComplete(()=> {
            if(complete)
            {
                SelfDestroy(true, true);
                return;
            }
           
            sequenceState = State.READY;
            OnReady?.Invoke();
        });
    }

    public void SelfDestroy(bool animLetter, bool withDelay)
    {
        OnDestroyEvent?.Invoke(animLetter);
        Destroy(gameObject, withDelay ? 0.75f : 0);
    }
}
