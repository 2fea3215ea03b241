// Settings: the pop-up's music and sound toggles start from the volumes and switch them.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jobs;

public class SettingsJobTests
{
    const string Pop = "SettingPop(Clone)";
    const string Music = Pop + "/Image_BG/musicbg/Toggle_Music";
    const string Sound = Pop + "/Image_BG/Soundbg/Toggle_sound";

    /// <summary>
    /// Reads the isOn flag of the Toggle component on the node at the given path, so each check
    /// sees the toggle's current state.
    /// </summary>
    static bool IsOn(string path) => GameRun.Node(path).GetComponent<Toggle>().isOn;

    [Fact]
    public void Toggles_SwitchMusicAndSound_AndTheReopenedPopUpShowsThem()
    {
        PlayerSteps.NewPlayerPastGuide();
        AudioManager audio = AudioManager.Instance;
        AudioSource[] sources = audio.GetComponents<AudioSource>();
        Assert.True(EngineHost.Click(PlayerSteps.SettingButton));
        EngineHost.Wait(0.6f);
        // After the 0.6 s wait the pop-up's background sits at local y 0, within three decimal
        // places, so it has settled in place before the toggles are read.
        Assert.Equal(0f, GameRun.Node(Pop + "/Image_BG").transform.localPosition.y, 3);
        Assert.True(IsOn(Music) && IsOn(Sound));

        // Each toggle click changes only its own volume: music goes from 1 to 0 while sound stays
        // at 1.
        Assert.True(EngineHost.Click(Music));
        Assert.Equal((0f, 1f), (audio.MusicVolume, audio.SoundVolume));
        // The first AudioSource carries music and the second carries sounds, the same order
        // PlayerSteps.Sounds relies on.
        Assert.Equal(0f, sources[0].volume);
        Assert.True(EngineHost.Click(Sound));
        Assert.Equal((0f, 0f), (audio.MusicVolume, audio.SoundVolume));
        Assert.Equal(0f, sources[1].volume);

        // The background closes the pop-up; opened again, its toggles show the volumes.
        Assert.True(EngineHost.Click(Pop + "/BG"));
        EngineHost.Wait(0.5f);
        Assert.Null(EngineHost.Find(Pop));
        Assert.True(EngineHost.Click(PlayerSteps.SettingButton));
        EngineHost.Wait(0.6f);
        // The reopened pop-up takes its toggles from the stored volumes, so both now show off.
        Assert.False(IsOn(Music) || IsOn(Sound));
        Assert.True(EngineHost.Click(Music));
        // Turning music back on sets it to 1 and leaves sound at 0.
        Assert.Equal((1f, 0f), (audio.MusicVolume, audio.SoundVolume));
        Assert.Equal(1f, sources[0].volume);
        Assert.Empty(GameRun.Errors);
    }
}
