// Stand-ins for the 2dxFX shader effects (components holding the fields the scripts set; nothing is drawn).
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour { }
public class _2dxFX_AL_GrayScale : MonoBehaviour { }
public class _2dxFX_DesintegrationFX : MonoBehaviour
{
	public float Desintegration;
}
