/*
 * Fades the figure in with a dissolve effect on Start and out again in Desintegrate, which raises
 * OnReady when done. Desintegrate needs Start to have set desintegrationFX first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class FigureElement : MonoBehaviour
{
    [Header("Settings")]
    public int squares = 0;
    public int circles = 0;
    public int triangles = 0;
    public int rectangles = 0;
    private _2dxFX_DesintegrationFX desintegrationFX;
    /// <summary>
    /// Builds a new array on every read, in the order squares, circles, triangles, rectangles.
    /// </summary>
    public int[] FiguresCountArray { get { return new int[] { squares, circles, triangles, rectangles }; } }
    public event UnityAction OnReady;

    public void Start()
    {
        desintegrationFX = gameObject.GetOrAddComponent<_2dxFX_DesintegrationFX>();
        desintegrationFX.Desintegration = 1;
        DOTween.To(() => desintegrationFX.Desintegration, (x) => desintegrationFX.Desintegration = x, 0, .5f);
    }

    public void Desintegrate()
    {
        DOTween.To(() => desintegrationFX.Desintegration, (x) => desintegrationFX.Desintegration = x, 1, .5f).OnComplete(() =>
        {
            OnReady?.Invoke();
        });
    }
}
