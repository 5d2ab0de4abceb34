/*
 * Drives the versus levels, build indexes 4 to 6, through the Game helper. The tests check tiles
 * that drop or rise for a time after a switch, and how held keys are taken. They also check that
 * the first player to reach a goal is named the winner.
 */
using UnityEngine;
using Xunit;

public class VersusTests
{
    [Fact]
    public void PlayerASwitchDropsTheMirrorTileForFiveSeconds()
    {
        // Squid's switch at (2.5, -1.5) drops together with its pair at (2.5, 1.5); the pair is
        // still at -1 after 3.5 s and at -0.5 after 4.5 s.
        var game = new Game(4).Do("D");
        Assert.Equal("Squid: at (2.5, 0.0, -1.5)", game.Line("Squid"));
        Assert.Equal(-1f, game.Height(2.5f, -1.5f));
        Assert.Equal(-1f, game.Height(2.5f, 1.5f));
        game.Do("wait 3.5");
        Assert.Equal(-1f, game.Height(2.5f, 1.5f));
        game.Do("wait 1");
        Assert.Equal(-0.5f, game.Height(2.5f, 1.5f));
    }

    [Fact]
    public void PlayerAWarnsOnceForAHeldKeyAndStepsOnceForTwoKeys()
    {
        var game = new Game(4);
        // A held for 20 frames warns only once.
        Input.HoldKey(KeyCode.A);
        game.Session.Frames(20);
        Input.ReleaseKey(KeyCode.A);
        Assert.Equal("log: 行走方向有障碍物\nsound: Squid warnning\n", game.Said());
        game.Do("wait 0.5");
        game.Press(KeyCode.W, KeyCode.D, 60);
        Assert.Equal("Squid: at (2.5, 0.0, -1.5)", game.Line("Squid"));
    }

    [Fact]
    public void PlayerBSwitchRaisesTheMirrorTileForFiveSeconds()
    {
        // In level 5 the pair of LittleGhost_LP's switch rises to 0.5, which refuses Squid's D,
        // and it is at -0.5 after 3.5 s.
        var game = new Game(5).Do("DownArrow");
        Assert.Equal("LittleGhost_LP: at (2.5, 0.0, 1.5)", game.Line("LittleGhost_LP"));
        Assert.Equal(-1f, game.Height(2.5f, 1.5f));
        Assert.Equal(0.5f, game.Height(2.5f, -1.5f));
        game.Do("D");
        Assert.Equal("Squid: at (2.5, 0.0, -2.5)", game.Line("Squid"));
        game.Do("wait 3.5");
        Assert.Equal(-0.5f, game.Height(2.5f, -1.5f));
    }

    [Fact]
    public void PlayerBSwitchLeavesAMirrorTileStandingAtTheTop()
    {
        var game = new Game(4).Do("UpArrow");
        Assert.Equal(-1f, game.Height(0.5f, 1.5f));
        Assert.Equal(0.5f, game.Height(0.5f, -1.5f));
    }

    [Theory]
    [InlineData("W W", "Player A胜利！")]
    [InlineData("RightArrow RightArrow", "Player B胜利！")]
    public void FirstPlayerOnAGoalWins(string keys, string winner)
    {
        var game = new Game(6).Do(keys.Split(' '));
        Assert.True(game.Find("EndPanel").activeSelf);
        Assert.Equal("WinText: text \"" + winner + "\"", game.Line("WinText"));
    }

    [Fact]
    public void WinnerIsLatchedOnce()
    {
        // Squid reaches a goal first and leaves it before LittleGhost_LP arrives, yet the win text
        // still names player A.
        var game = new Game(4).Do("W", "W", "S", "RightArrow", "RightArrow");
        Assert.Equal("WinText: text \"Player A胜利！\"", game.Line("WinText"));
    }

    [Fact]
    public void BlackTileResetsToWhiteWhenTheTileBeforeItDrops()
    {
        var game = new Game(4);
        Assert.Equal(Color.black, game.Colour(3.5f, 1.5f));
        // Squid's steps leave (3.5, 0.5) at -1, and the black tile at (3.5, 1.5) turns white.
        game.Do("S", "D", "D");
        Assert.Equal(-1f, game.Height(3.5f, 0.5f));
        Assert.Equal(Color.white, game.Colour(3.5f, 1.5f));
    }
}
