/*
 * A fresh World launches on the start page, which shows a best score of 0 and a starting star
 * count of 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LaunchShowsStartPageWithBestScoreAndStars()
    {
        var world = new World();
        Assert.Equal("0", World.Find<Text>("Text_MaxScore").text);
        Assert.Equal("1", World.Find<Text>("Text_Star_Num").text);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
