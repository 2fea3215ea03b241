// XPointEvent: pointer events to the listener with its message, the long press, and the
// selection of XButtons under one parent.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Attaches XPointEvent listeners through AutoAddListener and drives them with UiNodes.Touch,
/// logging each pointer event type with the listener's message. A short tap gives enter, down, up,
/// click and exit, while a hold past the press threshold adds Press and drops the click.
/// XPointEvent.ExcuteCallBackState is true after the tap and stays false through the long press.
/// The second test shows that clicking one XButton highlights it and sets its sibling XButtons
/// normal.
/// </summary>
public class XPointEventTests
{
    [Fact]
    public void Tap_And_LongPress_ReachTheListenerWithTheMessage()
    {
        Transform canvas = UiNodes.Canvas();
        GameObject button = UiNodes.Node("Button", canvas, 0, 0, 200, 100, typeof(Image));
        var events = new List<string>();
        // Calling AutoAddListener twice on one object keeps one component with the later listener
        // and message, so old is never logged.
        XPointEvent.AutoAddListener(button, (type, message, data) => events.Add("old"), "a");
        XPointEvent.AutoAddListener(button, (type, message, data) => { events.Add(type + " " + message); Assert.NotNull(data); }, "task 7");
        Assert.Single(button.GetComponents<XPointEvent>());

        UiNodes.Touch(button, 3);
        // Twenty more frames would reach a long press had the finger stayed down, so this shows
        // the release cancels it.
        EngineHost.Step(20);   // released: no long press later
        Assert.Equal(new[] { "PointerEnter task 7", "PointerDown task 7", "PointerUp task 7", "PointerClick task 7", "PointerExit task 7" }, events);
        Assert.True(XPointEvent.ExcuteCallBackState);

        // Held past half a second: Press once, and no click on release.
        XPointEvent.ExcuteCallBackState = false;
        events.Clear();
        UiNodes.Touch(button, 20);
        Assert.Equal(new[] { "PointerEnter task 7", "PointerDown task 7", "Press task 7", "PointerUp task 7", "PointerExit task 7" }, events);
        Assert.False(XPointEvent.ExcuteCallBackState);

        // The next short tap clicks again.
        events.Clear();
        UiNodes.Touch(button, 3);
        Assert.Contains("PointerClick task 7", events);
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void Click_HighlightsItsXButton_AndSetsTheOthersNormal()
    {
        Transform canvas = UiNodes.Canvas();
        GameObject tabs = UiNodes.Node("Tabs", canvas, 0, 0, 600, 100);
        var colors = ColorBlock.defaultColorBlock;
        colors.normalColor = Color.white;
        colors.highlightedColor = new Color(1, 0, 0);
        var images = new List<Image>();
        for (int i = 0; i < 3; i++)
        {
            // Tabs sit 200 apart at x -200, 0 and 200 under one parent, each with its index as the
            // message.
            GameObject tab = UiNodes.Node("Tab" + i, tabs.transform, -200 + 200 * i, 0, 180, 100, typeof(Image), typeof(XButton));
            var xb = tab.GetComponent<XButton>();
            xb.targetGraphic = tab.GetComponent<Image>();
            xb.colors = colors;
            images.Add(tab.GetComponent<Image>());
            XPointEvent.AutoAddListener(tab, (type, message, data) => { }, i);
        }
        // Tab0 starts highlighted, so the click on Tab1 must also set it back to normal.
        tabs.transform.GetChild(0).GetComponent<XButton>().SetHighlighted();

        Assert.True(EngineHost.Click("Canvas/Tabs/Tab1"));
        // One more frame lets the new looks reach the renderers.
        EngineHost.Step();
        Assert.Equal(new[] { Color.white, new Color(1, 0, 0), Color.white }, images.ConvertAll(i => i.canvasRenderer.GetColor()));
        Assert.Empty(GameRun.Errors);
    }
}
