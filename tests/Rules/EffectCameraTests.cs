// EffectCamera: the camera image blitted through the current effect's material.
using UnityEngine;
using Xunit;

public class EffectCameraTests
{
    [Fact]
    public void ShowAndHide_PickTheBlitMaterial()
    {
        GameRun.Reset(GameRun.NewSaveFolder());
        var go = new GameObject("EffectCamera");
        go.AddComponent<Camera>();
        var effect = go.AddComponent<EffectCamera>();
        // With no effect shown, a frame blits nothing.
        EngineHost.Step();
        Assert.Equal(0, Graphics.BlitCount);

        effect.ShowEffect(enEffectCameraType.Black);
        EngineHost.Step();
        Material black = Graphics.LastBlitMaterial;
        // One frame after ShowEffect there is one blit through the effect's material, from a
        // source to a destination.
        Assert.Equal("FX/BlackTransparent", black.shader.name);
        Assert.NotNull(Graphics.LastBlitSource);
        Assert.NotNull(Graphics.LastBlitDestination);
        EngineHost.Step();
        // Each later frame blits again through the same material object, so two frames give a
        // count of 2.
        Assert.Equal(2, Graphics.BlitCount);
        Assert.Same(black, Graphics.LastBlitMaterial);

        effect.ShowEffect(enEffectCameraType.MotionBlur);
        // Hiding another effect leaves this one showing.
        effect.Hide(enEffectCameraType.Black);
        EngineHost.Step();
        Assert.True(effect.enabled);
        // The MotionBlur material replaces Black's, and the count rises by one for that frame.
        Assert.Equal("FX/MotionBlur", Graphics.LastBlitMaterial.shader.name);
        Assert.Equal(3, Graphics.BlitCount);

        effect.Hide(enEffectCameraType.MotionBlur);
        // Hiding the effect that is showing disables the component at once, with no frame needed.
        Assert.False(effect.enabled);
        effect.ShowEffect(enEffectCameraType.Black);
        // Hide with None also disables the component while Black is showing.
        effect.Hide(enEffectCameraType.None);
        EngineHost.Step();
        Assert.False(effect.enabled);
        effect.ShowEffect(enEffectCameraType.None);
        EngineHost.Step();
        // ShowEffect with None adds no blit, so the count stays at 3.
        Assert.Equal(3, Graphics.BlitCount);
        Assert.Empty(GameRun.Errors);
    }
}
