// XButton: the look forced each frame from its state, and disabling that blocks clicks.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Sets an XButton's colours and drives it through SetHighlighted, SetPressed, SetDisabled and
/// SetNormal, stepping one frame before reading the colour its canvas renderer shows. Disabling
/// also turns off blocksRaycasts on the button's CanvasGroup, so EngineHost.Click fails until
/// highlighted or normal is set from a state other than disabled.
/// </summary>
public class XButtonTests
{
    [Fact]
    public void States_SetTheLook_AndDisabledBlocksClicks()
    {
        Transform canvas = UiNodes.Canvas();
        GameObject go = UiNodes.Node("Button", canvas, 0, 0, 200, 100, typeof(Image), typeof(XButton));
        var button = go.GetComponent<XButton>();
        Image image = go.GetComponent<Image>();
        button.targetGraphic = image;
        Color normal = Color.white, high = new Color(1, 0, 0), pressed = new Color(0, 1, 0), disabled = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        var colors = ColorBlock.defaultColorBlock;
        colors.normalColor = normal; colors.highlightedColor = high; colors.pressedColor = pressed; colors.disabledColor = disabled;
        button.colors = colors;
        // Node added only Image and XButton, so this CanvasGroup was added by XButton itself.
        var group = go.GetComponent<CanvasGroup>();
        Assert.NotNull(group);
        // The look is applied during a frame, so each read steps once first.
        Color Look() { EngineHost.Step(); return image.canvasRenderer.GetColor(); }

        button.SetHighlighted();
        Assert.Equal(high, Look());
        button.SetPressed();
        Assert.Equal(pressed, Look());
        button.SetDisabled();
        Assert.Equal(disabled, Look());
        Assert.False(group.blocksRaycasts);
        Assert.False(EngineHost.Click("Canvas/Button"));
        // Normal right after disabled keeps the disabled look and the block.
        button.SetNormal();
        Assert.Equal(disabled, Look());
        Assert.False(group.blocksRaycasts);
        // Highlighted after disabled does restore both the look and raycasts.
        button.SetHighlighted();
        Assert.Equal(high, Look());
        Assert.True(group.blocksRaycasts);
        button.SetNormal();
        Assert.Equal(normal, Look());
        // A click on the normal button goes through and leaves its look normal.
        Assert.True(EngineHost.Click("Canvas/Button"));
        Assert.Equal(normal, Look());

        // A CanvasGroup already there is the one used.
        GameObject other = UiNodes.Node("Other", canvas, 0, 300, 200, 100, typeof(Image), typeof(CanvasGroup), typeof(XButton));
        other.GetComponent<XButton>().SetDisabled();
        // XButton uses the group already present instead of adding a second one.
        Assert.Single(other.GetComponents<CanvasGroup>());
        Assert.False(other.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Empty(GameRun.Errors);
    }
}
