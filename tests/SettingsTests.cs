using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The settings popup's control layout and mute, saved when it closes and read back on the next start.</summary>
public class SettingsTests : GameTest
{
    [Fact]
    public void AControlLayoutAndMuteAreSavedOnCloseAndReadBackAfterARestart()
    {
        StartMenu(true);
        Do("tap CommonButton");
        Do("tap SoundButton");
        Do("tap RopeControls");
        Do("tap LongRevert");
        Do("tap SettingsClose");
        Assert.Equal(0, AudioListener.volume);

        // A restart: the app quits and starts again on the same saved data, its sound on as in any new run.
        EngineLoop.Quit();
        EngineLoop.Reset();
        AudioListener.volume = 1;
        NewRun();
        StartMenu(true);

        Assert.Equal(0, AudioListener.volume);
        Do("tap CommonButton");
        Assert.Equal("Muted", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
        Do("tap RopeControls");
        ConfigWindow window = Object.FindObjectOfType<ConfigWindow>();
        Assert.True(window.UpButton._isLongReverted && window.DownButton._isLongReverted && window.PowerupButton._isLongReverted);
        Do("tap RunControls");
        Assert.False(window.UpButton._isLongReverted);
    }
}
