/*
 * Boots a game through TestGame and checks the menu it reaches. It then writes volumes to
 * PlayerPrefs between two boots, so only the second boot can have read and applied them.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootArrivesInTheMenuShowingTheStartingGold()
    {
        var game = new TestGame().Boot();

        Assert.Contains("Scene StartMenu", game.Output.ToString());
        Assert.Equal("500", TestGame.Label("UI/Gold/Label"));
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal("CarCorvette", DataModel.Inventory.CurrentCar.id);
    }

    [Fact]
    public void BootAppliesTheSavedVolumes()
    {
        var game = new TestGame().Boot();
        PlayerPrefs.SetFloat("music_volume", 0.3f);
        PlayerPrefs.SetFloat("sound_volume", 0.6f);

        game.Boot();

        Assert.Equal(0.3f, MasterAudio.PlaylistMasterVolume);
        Assert.Equal(0.6f, MasterAudio.MasterVolumeLevel);
        // The saved sound value sets both the master audio level and the UI sound volume.
        Assert.Equal(0.6f, NGUITools.soundVolume);
    }
}
