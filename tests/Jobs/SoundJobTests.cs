// Sounds: each sound is the clip the audio table names for its ID, played once on the
// sound source at the settings' sound volume.
using System;
using UnityEngine;
using Xunit;

namespace Jobs;

public class SoundJobTests
{
    [Fact]
    public void ClickAndRewardSounds_PlayTheirTableClips_AtTheSoundVolume()
    {
        string folder = PlayerSteps.NewPlayerPastGuide();
        JobDriver.Relaunch(folder, TimeSpan.FromHours(1));
        AudioSource sounds = PlayerSteps.Sounds;
        int played = sounds.OneShotCount;
        (string, float) Last() => (sounds.LastOneShot.name, sounds.LastOneShotVolumeScale);

        // The offline pop-up's ad: its click (1000), then the reward (1001).
        Assert.True(EngineHost.Click("OffLineMoney(Clone)/BG_Money/Btn_GetAdv"));
        Assert.Equal(played + 2, sounds.OneShotCount);
        Assert.Equal(("Sound_Reward", 1f), Last());

        Assert.True(EngineHost.Click(PlayerSteps.SettingButton));
        Assert.Equal(played + 3, sounds.OneShotCount);
        Assert.Equal(("Sound_Click", 1f), Last());
        // Sound off in the settings: the next click sound plays silent.
        EngineHost.Wait(0.6f);
        Assert.True(EngineHost.Click("SettingPop(Clone)/Image_BG/Soundbg/Toggle_sound"));
        Assert.True(EngineHost.Click("SettingPop(Clone)/BG"));
        Assert.Equal(played + 5, sounds.OneShotCount);
        Assert.Equal(("Sound_Click", 0f), Last());
        Assert.Empty(GameRun.Errors);
    }
}
