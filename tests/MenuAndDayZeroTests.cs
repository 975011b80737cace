using Xunit;

public class MenuAndDayZeroTests
{
    [Fact]
    public void PlayShowsLoadingThenDayZeroAndExitQuits()
    {
        Play play = new Play();
        Assert.Contains("open LoadingScreen", play.Run("click Play", "screen"));
        string day0 = play.Run("wait 1", "screen");
        Assert.Contains("scene MainMap, day 0", day0);
        Assert.DoesNotContain("open LoadingScreen", day0);

        Play exit = new Play();
        exit.Run("click Exit");
        Assert.True(exit.Quit);
    }
}
