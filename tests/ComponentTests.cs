using UnityEngine;
using Xunit;

/// The small components that compute something where the game places them.
public class ComponentTests
{
    [Fact]
    public void MeshAnchorStretchesTheMenuBackgroundToTheScreensAspectOnResize()
    {
        Game.MainMenu();
        Transform background = GameObject.Find("UIRoot/bgRoot/Background").transform;
        Assert.Equal(1f, background.localScale.x, 3);
        Screen.width = 960;
        Host.Frames(1);
        // A 16:9 design on a 4:3 screen.
        Assert.Equal(0.75f, background.localScale.x, 3);
        Assert.Equal(1f, background.localScale.y);
    }

    [Fact]
    public void NavControllShowsTheMeanFrameRateEveryHalfSecond()
    {
        Game.Battle(1);
        var label = Object.FindObjectOfType<NavControll>().FrameLabel;
        Host.Seconds(0.5f);
        Assert.Equal("frame is30.00", label.text);
    }
}
