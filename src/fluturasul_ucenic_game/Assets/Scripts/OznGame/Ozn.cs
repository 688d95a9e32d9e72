/*
 * Extends ObjectSequence with a click event, a pop-in scale tween, a shake, a border toggle and a
 * grayscale effect. The click handler is attached in Start to whichever child is current at that
 * moment. So setCurrentChildIndex must run before Start, as it does right after Instantiate.
 */
using UnityEngine;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Events;
using UnityEngine.Events;

public class Ozn : ObjectSequence
{
    public event UnityAction<Ozn> OnOznClick;

    public void Start()
    {
        if (Application.isPlaying)
        {
            CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += Ozn_MouseEvent;
            transform.DOScale(1f, 0.5f).SetEase(Ease.OutExpo);
        }    
    }
    public float shakeDuration;
    public float shakeStrength;
    public int shakeVibrato;
    public float shakeRandomnes;

    public void Shake()
    {
        transform.DOShakeRotation(shakeDuration, shakeStrength, shakeVibrato, shakeRandomnes, true);
    }

    public GameObject border;
    public void EnableBorder(bool toEnable)
    {
        // Only a true argument does anything: it flips the border's active state, so a second true
        // call hides it again.
        if (toEnable)
            border.SetActive(!border.activeSelf);
    }

    public void MakeGrayScale()
    {
        CurrentChild.AddComponent<_2dxFX_GrayScale>();
    }

    private void Ozn_MouseEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            OnOznClick?.Invoke(this);
        }
    }
}
