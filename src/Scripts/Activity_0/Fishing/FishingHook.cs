/*
 * Drives a click-controlled fishing hook. Each click spawns a short-lived wave at the cursor. If
 * the hook is idle, the click also moves the hook to the cursor's x and tweens it up to up_Y and
 * back down to bottom_Y. A fish hitting hookHead with letter index 0 is attached and reeled away
 * before OnFishFished(true, fish) fires. Any other fish is destroyed, reported with
 * OnFishFished(false, fish), and fishing stays blocked until the hook retracts. HookEvent carries
 * the names that FishingMain.PlaySound matches.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Events;

public class FishingHook : MonoBehaviour
{
    [Header("Hook references")]
    public GameObject waveObject;
    public GameObject hookHead;

    [Header("Settings")]
    public float bottom_Y;
    public float up_Y;
    public float hookMuveDuration;

    public bool blockFishing = false;

    private GameObject spawnedWave;
    private bool isMoving;
    private bool fish_caught = false;

    public event UnityAction<bool, Fish> OnFishFished;
    public event UnityAction<string> HookEvent;
    public void Start()
    {
        hookHead.AddComponent<ColliderEventSystem>().TriggerEntered += OnFishTriggered;
    }

    public void Update()
    {
        if (blockFishing)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            HookEvent?.Invoke("clickFXSoundclip");
            Vector3 mousePosition = EduUtils.Common.EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
            // z is fixed at 1 so the wave always spawns at the same depth, whatever
            // ScreenToWorldPoint returned.
            mousePosition.z = 1;
            spawnedWave = Instantiate(waveObject, mousePosition, Quaternion.identity);
            Destroy(spawnedWave.gameObject, 0.26f);

            // Clicks while the hook is travelling still make waves but do not restart the cast.
            if (!isMoving)
            {
                Vector3 newHookPosition = new Vector3(mousePosition.x, transform.position.y);

                transform.position = newHookPosition;
                isMoving = true;
                MoveHook();
            }
        }
    }

    private void OnFishTriggered(ColliderEventSystem eventTarget, Collider2D other)
    {

        if (blockFishing)
            return;

        if (other.tag == "Fish" && !fish_caught)
        {
            // The tagged collider sits two levels below the Fish root, hence parent.parent.
            Fish _fish = other.transform.parent.parent.GetComponent<Fish>();

            if (_fish.LetterSequence.CurrentChildIndex == 0)
            {
                // fish_caught stops other fish from being taken until the reel-in tween completes.
                fish_caught = true;
                HookEvent?.Invoke("goodFXSoundclip");
                transform.DOKill();
                _fish.transform.DOKill();
                _fish.transform.parent = hookHead.transform;
                // The offset comes from the right or left array depending on the sign of getScale,
                // indexed by the fish's CurrentChildIndex, so each variant needs an entry in both
                // arrays.
                _fish.transform.localPosition = 
                    _fish.getScale() > 0 ? _fish.rightFishHookPositions[_fish.CurrentChildIndex] : _fish.leftFishHookPositions[_fish.CurrentChildIndex];
                _fish.transform.DORotate(new Vector3(0, 0, _fish.transform.localScale.x == 1 ? -90 : 90), .5f, RotateMode.Fast).SetEase(Ease.OutExpo);

                SpriteRenderer[] fishRenderers = _fish.GetComponentsInChildren<SpriteRenderer>();
                foreach
                    (SpriteRenderer spriteR in fishRenderers)
                {
                    spriteR.sortingOrder += 1;
                }
                transform.DOMoveY(16f, .5f).SetDelay(.5f).OnComplete(() =>
                {
                    Destroy(_fish.gameObject);
                    isMoving = false;
                    OnFishFished?.Invoke(true, _fish);
                    fish_caught = false;
                });
            }
            else
            {
                blockFishing = true;
                transform.DOKill();
                _fish.transform.DOKill();
                // Unity defers Destroy to the end of the frame, so OnFishFished handlers can still
                // read this fish's position.
                Destroy(_fish.gameObject);

                OnFishFished?.Invoke(false, _fish);


                transform.DOMoveY(16f, .5f).SetDelay(.5f).OnComplete(() =>
                {
                    blockFishing = false;
                    isMoving = false;
                    fish_caught = false;
                });
            }
        }
    }

    private void MoveHook()
    {
        // The down tween is delayed by one duration so it starts when the up tween ends, and
        // isMoving clears only after both.
        transform.DOMoveY(up_Y, hookMuveDuration);
        transform.DOMoveY(bottom_Y, hookMuveDuration).SetDelay(hookMuveDuration).OnComplete(() =>
        {
            isMoving = false;
        });
    }
}
