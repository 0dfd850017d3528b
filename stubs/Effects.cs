// Stand-in for the effect assets (2D shader effects and the RFX4 effect scripts): components that
// hold the values the scripts set; nothing is rendered.
using UnityEngine;

public class _2dxFX_HSV : MonoBehaviour
{
    public float _HueShift;
    public float _Saturation = 1f;
    public float _ValueBrightness = 1f;
    public float _Alpha = 1f;
}

public class _2dxFX_EnergyBar : MonoBehaviour
{
    public float BarProgress;
}

public class _2dxFX_DesintegrationFX : MonoBehaviour
{
    public float Desintegration;
}

public class RFX4_TransformMotion : MonoBehaviour
{
    public float HUE = -1f;
}

public class RFX4_RaycastCollision : MonoBehaviour
{
    public float HUE = -1f;
}
