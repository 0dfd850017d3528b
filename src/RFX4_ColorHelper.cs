/*
 * Recolours effect objects by hue. ChangeObjectColorByHUE walks the materials of every renderer,
 * and for each colour property named in RFX4_ShaderProperties converts the colour to hue,
 * saturation and brightness, replaces the hue and converts it back. Property names come from the
 * enum member names, so they must match the shader property names exactly.
 */
using UnityEngine;

public enum RFX4_ShaderProperties {
	_TintColor,
	_Cutoff,
	_Color,
	_EmissionColor,
	_MaskPow,
	_Cutout,
	_Speed,
	_BumpAmt,
}

public enum RFX4_TextureShaderProperties {
	_MainTex,
	_DistortTex,
	_Mask,
	_Cutout,
	_CutoutTex,
	_Bump,
	_BumpTex,
	_EmissionTex
}

public static class RFX4_ColorHelper
{
	public struct HSBColor
	{
		public float H;
		public float S;
		public float B;
		public float A;

		public HSBColor(float h, float s, float b, float a)
		{
			H = h;
			S = s;
			B = b;
			A = a;
		}
	}

	/// <summary>
	/// Hue, saturation and brightness each run from 0 to 1.
	/// </summary>
	public static HSBColor ColorToHSV(Color color)
	{
		float max = System.Math.Max(color.r, System.Math.Max(color.g, color.b));
		float min = System.Math.Min(color.r, System.Math.Min(color.g, color.b));
		float delta = max - min;
		float h = 0f;
		if (delta > 0f)
		{
			// Hue is found in sixths of the circle; e.g. pure green (0,1,0) gives 2, and 2/6 =
			// 0.333, while a red maximum can give a negative value that the wrap below lifts into
			// 0..1.
			if (max == color.r)
				h = (color.g - color.b) / delta;
			else if (max == color.g)
				h = 2f + (color.b - color.r) / delta;
			else
				h = 4f + (color.r - color.g) / delta;
			h /= 6f;
			if (h < 0f)
				h += 1f;
		}
		// Saturation is delta/max, kept at 0 for black so there is no division by zero.
		return new HSBColor(h, max > 0f ? delta / max : 0f, max, color.a);
	}

	static Color HSVToColor(HSBColor hsbColor)
	{
		// Wraps hue into 0..1 and scales it to 0..6; e.g. H 1.25 gives 1.5, sector 1, fraction
		// 0.5, and % 6 keeps the sector within 0..5.
		float h = (hsbColor.H - (float)System.Math.Floor(hsbColor.H)) * 6f;
		int sector = (int)h % 6;
		float f = h - (float)System.Math.Floor(h);
		float v = hsbColor.B;
		float p = v * (1f - hsbColor.S);
		float q = v * (1f - hsbColor.S * f);
		float t = v * (1f - hsbColor.S * (1f - f));
		switch (sector)
		{
			case 0: return new Color(v, t, p, hsbColor.A);
			case 1: return new Color(q, v, p, hsbColor.A);
			case 2: return new Color(p, v, t, hsbColor.A);
			case 3: return new Color(p, q, v, hsbColor.A);
			case 4: return new Color(t, p, v, hsbColor.A);
			default: return new Color(v, p, q, hsbColor.A);
		}
	}

	/// <summary>
	/// Gives every colour property of the materials of the object's renderers, children and inactive
	/// ones included, the hue; saturation, brightness and alpha stay.
	/// </summary>
	public static void ChangeObjectColorByHUE(GameObject go, float hue)
	{
		foreach (var rend in go.GetComponentsInChildren<Renderer>(true))
		{
			// Reading rend.materials gives this renderer its own material instances, so the hue
			// change does not reach shared materials used by other renderers.
			foreach (var mat in rend.materials)
			{
				foreach (var prop in System.Enum.GetNames(typeof(RFX4_ShaderProperties)))
				{
					if (!mat.HasProperty(prop))
						continue;
					var hsv = ColorToHSV(mat.GetColor(prop));
					hsv.H = hue;
					mat.SetColor(prop, HSVToColor(hsv));
				}
			}
		}
	}
}
