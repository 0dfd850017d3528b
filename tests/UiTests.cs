/*
 * Scene tests that drive the menu widgets and decorative effects through scripted commands, then
 * check scene state and logged output. Each test starts the game, advances time with "wait" steps,
 * and samples components looked up by object name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : SceneTest
{
    [Fact]
    public void ToggleGroup_TheToggleTurnedOnReportsOnce_ValueFromCodeSelectsSilently()
    {
        StartGame(false);

        // Carriage returns are stripped so the expected "\n"-terminated line matches on any
        // platform line ending.
        Assert.Equal("[toggles] value Normal\n", Run("toggle ToggleNormal").Replace("\r", string.Empty));
        Assert.Equal("[toggles] value Hard\n", Run("toggle ToggleHard").Replace("\r", string.Empty));
        Assert.False(Get<Toggle>("ToggleNormal").isOn);

        var toggles = Get<ToggleGroupBehavior>("Toggles");
        // Setting the group value from code produces no output, unlike a user toggle, yet still
        // switches which toggle is on.
        Assert.Equal(string.Empty, Capture(() => toggles.value = "Easy"));
        Assert.True(Get<Toggle>("ToggleEasy").isOn);
        Assert.Equal("Easy", toggles.value);
        Assert.False(Get<Toggle>("ToggleHard").isOn);
    }

    [Fact]
    public void Desintegration_FadesOrDisintegratesAfterItsDelay_AutoLoops_BlocksTheButton()
    {
        StartGame(false);
        var dust = Get<_2dxFX_DesintegrationFX>("Dust");
        var logo = Get<Image>("Logo");

        // After 0.4 s the delay has not run out, so the effect is still fully visible at 0.
        Run("call Dust DefaultDisappearWithDelay", "wait 0.4");
        Assert.Equal(0f, dust.Desintegration);
        Run("wait 1.5");
        Assert.Equal(1f, dust.Desintegration);
        Run("call Dust DefaultAppear", "wait 1.5");
        Assert.Equal(0f, dust.Desintegration);

        // The logo's button is disabled while it fades. The 300 samples of 0.02 s cover 6 s, long
        // enough to see the alpha pass both near-transparent and near-opaque.
        Run("wait 0.3");
        Assert.False(logo.GetComponent<Button>().enabled);
        float lowest = 1f, highest = 0f;
        for (int i = 0; i < 300; i++)
        {
            Run("wait 0.02");
            lowest = System.Math.Min(lowest, logo.color.a);
            highest = System.Math.Max(highest, logo.color.a);
        }
        Assert.True(lowest < 0.1f && highest > 0.9f);
    }

    [Fact]
    public void FlowingTextAndSwipingObject_MoveThroughTheirPhases_ThenGo()
    {
        StartGame(false);
        var text = Get<Text>("FlowingText");
        var swipe = Get<RectTransform>("Swiping");
        var xs = new List<float>();
        // 145 samples at 0.02 s span 2.9 s. The text is checked at i == 10, after about 0.22 s, to
        // confirm it has already started to rise.
        for (int i = 0; i < 145; i++)
        {
            xs.Add(swipe.localPosition.x);
            Run("wait 0.02");
            if (i == 10)
                Assert.InRange(text.rectTransform.localPosition.y, 0.1f, 10f);
        }

        // Each phase starts where the last one ended: a slow drift from -20 to 20 over 2 s, fast
        // moves of 280 over 0.5 s either side of it.
        Assert.Contains(xs, x => x > -20f && x < -19f);
        Assert.Contains(xs, x => x > 20f && x < 35f);
        // Steps must never go backwards. During the drift, 40 over 2 s gives 0.4 per 0.02 s
        // sample, under the 0.5 bound. The fast moves give 280 / 0.5 s × 0.02 = 11.2, under 12.
        for (int i = 1; i < xs.Count; i++)
            Assert.InRange(xs[i] - xs[i - 1], 0f, xs[i - 1] >= -20f && xs[i] <= 20f ? 0.5f : 12f);
        Assert.InRange(text.color.a, 0.01f, 0.99f);
        // The swiping object is gone 0.4 s later, while the text outlives it and is removed only
        // after 2 s more.
        Run("wait 0.4");
        Assert.False(Exists("Swiping"));
        Assert.True(Exists("FlowingText"));
        Run("wait 2");
        Assert.False(Exists("FlowingText"));
    }

    [Fact]
    public void SmallEffects_AnimateFlickerScaleAndExpire()
    {
        StartGame(false);
        var animator = Get<Image>("SpriteAnimator");
        var blade = Get<Transform>("Lightsaber(Clone)/Blade");

        var frame = animator.sprite;
        float scale = blade.localScale.y;
        // 0.06 s is long enough for the sprite animator to change frame and for the blade to
        // flicker within 0.85–1.
        Run("wait 0.06");
        Assert.NotSame(frame, animator.sprite);
        Assert.NotEqual(scale, blade.localScale.y);
        Assert.InRange(blade.localScale.y, 0.85f, 1f);

        Run("down RateButton");
        Assert.Equal(0.8f, Get<Transform>("RateButton").localScale.x);
        Run("up RateButton");
        Assert.Equal(1f, Get<Transform>("RateButton").localScale.x);

        // Debris exists at about 2.8 s into the game and is gone by about 3 s.
        Run("wait 2.7");
        Assert.True(Exists("Debris"));
        Run("wait 0.2");
        Assert.False(Exists("Debris"));
    }

    [Fact]
    public void EffectColour_MaterialsAuraAndHitTakeTheHue_AgainWhenColorChanges()
    {
        StartGame(false);
        var effect = Get<RFX4_EffectSettingColor>("Effect");
        var material = effect.GetComponent<Renderer>().materials[0];
        Assert.Equal(new Color(1f, 0f, 0f, 0.8f), material.GetColor("_TintColor"));
        Assert.Equal(0f, Get<RFX4_RaycastCollision>("Hit").HUE);

        // Green has hue 120° / 360° = 1/3. The material keeps its own 0.8 alpha, and the aura and
        // hit take the new hue after one 0.1 s wait.
        effect.Color = new Color(0f, 1f, 0f, 1f);
        Run("wait 0.1");

        var hsv = RFX4_ColorHelper.ColorToHSV(material.GetColor("_TintColor"));
        Assert.Equal(1f / 3f, hsv.H, 4);
        Assert.Equal(1f, hsv.S, 4);
        Assert.Equal(0.8f, hsv.A, 4);
        Assert.Equal(1f / 3f, Get<RFX4_TransformMotion>("Aura").HUE, 4);
        Assert.Equal(1f / 3f, Get<RFX4_RaycastCollision>("Hit").HUE, 4);
    }
}
