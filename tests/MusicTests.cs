/*
 * Checks that the volume and music settings chosen in the menu scene carry over to later scenes.
 */
using UnityEngine;
using Xunit;

public class MusicTests
{
    readonly Host host = new Host();

    AudioSource source => host.music.source[0];

    void Do(params string[] lines)
    {
        foreach (var line in lines) Assert.DoesNotContain("can't", host.Do(line));
    }

    [Fact]
    public void TheMenuVolumeAndMusicSettingReachLaterScenes()
    {
        // PlayerPrefs is static and shared by all tests, so clearing it leaves the menu no saved
        // volume, and the slider then shows 1.
        PlayerPrefs.DeleteAll();
        Do("scene menu");
        Assert.Equal(1, host.slider.value);
        Do("volume 0.3", "music off", "scene flight", "frames 1");
        Assert.True(host.mosquito.source.mute);
        Do("scene menu");
        Assert.True(host.music.offBtn.activeSelf && !host.music.onBtn.activeSelf);
        Assert.Equal(0.3f, host.slider.value);
        Do("music on", "scene flight", "frames 1");
        Assert.False(host.mosquito.source.mute);
        Assert.Equal(0.3f, host.mosquito.source.volume);
    }

    [Fact]
    public void AVolumeOfZeroStaysZero()
    {
        PlayerPrefs.DeleteAll();
        Do("scene menu", "volume 0", "scene flight", "scene menu");
        // A saved 0 must come back as 0, not as the 1 shown when nothing is saved.
        Assert.Equal(0, host.slider.value);
        Assert.Equal(0, source.volume);
    }
}
