/*
 * Checks what the first and a later start save and apply: the default preferences, the music
 * volume and the two-second delay before the menu scene.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartSavesTheDefaultsAndOpensTheMenuAfterTwoSeconds()
    {
        using var game = new Session();
        Assert.DoesNotContain("load scene 1", game.Run("wait 1.9"));
        // The defaults are already written at 1.9 s, before the menu scene loads.
        Assert.Equal("Music=1\nCurrentLevel=0\nLastUnlockedLevel=0\nLiveCounter=20\nInfinityLifes=0\nSecondsToRenew=0\n"
            + "CollectedStars=\nStarsCounter=0\nWantRate=1\nShowLevelSelectMenu=0\n", game.Run("prefs"));
        Assert.Equal(1, AudioListener.volume);
        // The menu scene loads between 1.9 s and 2.1 s.
        Assert.Contains("load scene 1", game.Run("wait 0.2"));
    }

    [Fact]
    public void ALaterStartKeepsWhatWasSaved()
    {
        using var game = new Session("Music=0", "StarsCounter=7");
        game.Run("wait 2.1");
        Assert.Equal("0", game.Pref("Music"));
        Assert.Equal("7", game.Pref("StarsCounter"));
        Assert.Equal(0, AudioListener.volume);
    }
}
