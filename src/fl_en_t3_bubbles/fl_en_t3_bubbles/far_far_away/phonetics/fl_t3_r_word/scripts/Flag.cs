/*
 * Moves one flag onto and off the screen and reports clicks on its parts. Show hooks a mouse
 * handler to each clickable object and slides the flag up from SPAWN_Y to SCREEN_Y. Clicks are
 * ignored until that move ends. Hide slides it back down and raises OnFlagReady when done, and the
 * owner uses that event to spawn the next flag.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Common;

public class Flag : MonoBehaviour {

    [Header("References")]
    public GameObject flag;
    public ObjectSequence[] wordsSequence;
    public GameObject[] clickableObjects;
    public GameObject[] flagColorSequence;


    [Header("Settings")]
    public float SPAWN_Y;
    public float SCREEN_Y;
    public float moveDuration;
    public float delay = 0.15f;
    public Ease easeType = Ease.OutExpo;

    [ReadOnly]
    public bool canClick;

    public event UnityAction<int, GameObject> OnFlagClick;
    public event UnityAction OnFlagReady;

    public void Show()
    {

        foreach (GameObject clickableObject in clickableObjects)
        {
            clickableObject.gameObject.AddComponent<MouseEventSystem>().MouseEvent += FlagClick_MouseEvent;
        }

        transform.position = new Vector3(0, SPAWN_Y);
        // DOTween calls OnKill when the tween is killed, and with the default auto-kill that
        // includes normal completion, so clicks are enabled once the flag has arrived.
        transform.DOMoveY(SCREEN_Y, moveDuration).SetDelay(delay).OnKill(() =>
        {
            canClick = true;

        }).SetEase(easeType);

    }

    public void Hide()
    {
        transform.DOMoveY(SPAWN_Y, moveDuration).OnKill(() =>
        {
            if (OnFlagReady != null)
                OnFlagReady();

        }).SetEase(easeType);
    }

    public void EnableFullFlag()
    {
        flag.SetActive(true);
    }

    private void FlagClick_MouseEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            // IndexOf gives -1 for a target that is not in clickableObjects, and that value is
            // still passed to listeners.
            int targetIndex = Array.IndexOf(clickableObjects, target);

            if (OnFlagClick != null)
                OnFlagClick(targetIndex, target);

        }
    }
}
