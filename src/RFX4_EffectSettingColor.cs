/*
 * Keeps an effect's hue matched to Color. On enable, and whenever Color changes, it pushes the hue
 * to the object tree and to the first motion and collision children, including inactive ones.
 */
using UnityEngine;

public class RFX4_EffectSettingColor : MonoBehaviour
{
	Color previousColor;

	public Color Color = Color.red;

	void OnEnable()
	{
		this.UpdateColor();
	}

	void Update()
	{
		if (previousColor != Color)
		{
			this.UpdateColor();
		}
	}

	void UpdateColor()
	{
		var aura = GetComponentInChildren<RFX4_TransformMotion>(true);
		var hit = GetComponentInChildren<RFX4_RaycastCollision>(true);
		var hue = RFX4_ColorHelper.ColorToHSV(Color).H;
		RFX4_ColorHelper.ChangeObjectColorByHUE(gameObject, hue);
		if (aura != null) aura.HUE = hue;
		if (hit != null) hit.HUE = hue;
		// Remembering the applied colour stops Update from reapplying it every frame.
		previousColor = Color;
	}
}
