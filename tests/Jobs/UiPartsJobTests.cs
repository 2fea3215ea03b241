// UI parts as the running game uses them: the guide screen's RectGuide and CircleGuide
// spotlights over its dialog and over the building, and XPointEvent's long press on a HUD button.
// XButton, MyUIGradient and EffectCamera have no screen in the game: tests/Rules stands for them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Jobs;

public class UiPartsJobTests
{
    static string TopHit(Vector2 screen)
    {
        var hits = new List<RaycastResult>();
        EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = screen }, hits);
        return hits.Count > 0 ? hits[0].gameObject.name : null;
    }

    [Fact]
    public void GuideSpotlights_FrameTheDialogThenTheBuilding_AndLetOnlyItsTapThrough()
    {
        GameRun.Boot(GameRun.NewSaveFolder());
        GameObject mask = GameRun.Node(PlayerSteps.GuideMask);
        Material Hole() => mask.GetComponent<Image>().material;
        var screenCentre = new Vector2(EngineHost.ScreenWidth / 2f, EngineHost.ScreenHeight / 2f);

        // The dialog: a rectangle the dialog box's size, and the mask takes every touch.
        RectTransform dialog = (RectTransform)GameRun.Node(PlayerSteps.GuideMask + "/TextDialog").transform;
        Assert.True(mask.GetComponent<RectGuide>().enabled && !mask.GetComponent<CircleGuide>().enabled);
        Assert.Equal("UI_RectGuide", Hole().name);
        Assert.Equal((Vector2)dialog.localPosition, (Vector2)Hole().GetVector("_Center"));
        Assert.Equal((dialog.rect.width / 2, dialog.rect.height / 2), (Hole().GetFloat("_SliderX"), Hole().GetFloat("_SliderY")));
        Assert.Equal("Guide(Clone)", TopHit(EngineHost.ScreenPointOf(dialog.gameObject)));

        // The building: a circle over it, twice its radius first, shrinking to the corners of the
        // main UI's GuideSceneImage; then a tap inside passes to the map, one outside does not.
        Assert.True(EngineHost.Click(PlayerSteps.GuideMask));
        var radii = new List<float>();
        for (int frame = 0; frame < 45; frame++)
        {
            EngineHost.Step();
            radii.Add(Hole().GetFloat("_Slider"));
        }
        Assert.True(mask.GetComponent<CircleGuide>().enabled && !mask.GetComponent<RectGuide>().enabled);
        Assert.Equal("UI_CircleGuide", Hole().name);
        Vector2 building = EngineHost.ScreenPointOf(GameRun.Node(PlayerSteps.Dormitory));
        Vector2 centre = Hole().GetVector("_Center");
        Assert.True(Vector2.Distance(building - screenCentre, centre) < 0.1f, centre + " " + building);
        Rect frameRect = GameRun.Node("MainUI(Clone)/GuideSceneImage").GetComponent<RectTransform>().rect;
        float r = Mathf.Sqrt(frameRect.width * frameRect.width + frameRect.height * frameRect.height) / 2;
        Assert.Equal(2 * r, radii.Max(), 1);
        Assert.Equal(r, radii.Last(), 2);
        Assert.Equal("MainUI(Clone)", TopHit(building));
        Assert.Equal("Guide(Clone)", TopHit(new Vector2(100, 300)));
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void HudButton_OpensItsPanelOnATap_ButNotAfterALongPress()
    {
        PlayerSteps.NewPlayerPastGuide();
        GameObject setting = GameRun.Node(PlayerSteps.SettingButton);
        UiNodes.Touch(setting, 20);
        EngineHost.Wait(0.6f);
        Assert.Null(EngineHost.Find("SettingPop(Clone)"));
        UiNodes.Touch(setting, 2);
        Assert.NotNull(EngineHost.Find("SettingPop(Clone)"));
        Assert.Empty(GameRun.Errors);
    }
}
