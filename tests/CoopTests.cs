/*
 * Drives the cooperative levels, build indexes 1 to 3, through the Game helper. Each test opens a
 * fresh scene, taps or holds keys, clicks or hovers named objects and lets time pass. It then
 * checks screen lines, printed sound and log lines, tile heights and tile colours. Squid starts at
 * (2.5, 0, -2.5); W lowers x, S raises it and D raises z. LittleGhost_LP starts at (1.5, 0, 1.5);
 * UpArrow and DownArrow lower and raise x, LeftArrow and RightArrow lower and raise z. Switch
 * tiles are paired with the tile whose z differs only in sign.
 */
using UnityEngine;
using Xunit;

public class CoopTests
{
    [Fact]
    public void PlayerAStepsOneTileAndARefusedStepWarnsForOneSecond()
    {
        // Tapping W moves Squid from (2.5, 0, -2.5) to (1.5, 0, -2.5); the position text shows z
        // after X and x after Y, so it reads -2.5 and 1.5.
        var game = new Game(1).Do("W");
        Assert.Equal("Squid: at (1.5, 0.0, -2.5)", game.Line("Squid"));
        Assert.Equal("Squid Position: text \"X: -2.5\\n Y: 1.5\"", game.Line("Squid Position"));
        Assert.Contains("sound: Squid walk", game.Said());
        // S steps back to the start, and Said() drops its sound, so the next checks see only the
        // refused step.
        game.Do("S");
        game.Said();
        // A from the start is refused: the warning sprite shows at once, the reason is logged
        // before the warning sound, and Squid does not move.
        game.Press(KeyCode.A, 0);
        Assert.Equal("Squid Warning: sprite warning", game.Line("Squid Warning"));
        Assert.Equal("log: 行走方向有障碍物\nsound: Squid warnning\n", game.Said());
        // After 1.1 s the warning is hidden again.
        game.Do("wait 1.1");
        Assert.Equal("Squid Warning: sprite warning hidden", game.Line("Squid Warning"));
        Assert.Equal("Squid: at (2.5, 0.0, -2.5)", game.Line("Squid"));
    }

    [Fact]
    public void PlayerARestsBetweenStepsAndARightPressDropsTheVertical()
    {
        var game = new Game(1);
        // S is taken, but the W held 11 frames later is ignored, so Squid stays at x 3.5; the W
        // after another 61 frames is taken.
        game.Press(KeyCode.S, 10);
        game.Press(KeyCode.W, 60);
        Assert.Equal("Squid: at (3.5, 0.0, -2.5)", game.Line("Squid"));
        game.Press(KeyCode.W, 60);
        Assert.Equal("Squid: at (2.5, 0.0, -2.5)", game.Line("Squid"));
        // With W and D held in the same frame only D is taken, so z rises from -2.5 to -1.5 and x
        // stays 2.5.
        game.Press(KeyCode.W, KeyCode.D, 60);
        Assert.Equal("Squid: at (2.5, 0.0, -1.5)", game.Line("Squid"));
    }

    [Fact]
    public void PlayerAIsRefusedByARaisedTile()
    {
        // After W and D Squid stands at (1.5, 0, -1.5), and the W toward (0.5, -1.5) is refused
        // with the warning sound.
        var game = new Game(1).Do("W", "D");
        game.Said();
        game.Do("W");
        Assert.Equal("Squid: at (1.5, 0.0, -1.5)", game.Line("Squid"));
        Assert.Contains("sound: Squid warnning", game.Said());
    }

    [Fact]
    public void PlayerASwitchSinksItsTileAndRaisesTheMirrorAtOnce()
    {
        var game = new Game(1);
        // D takes Squid onto the switch at (2.5, -1.5): five frames later the paired tile at (2.5,
        // 1.5) is already at 0.5 while the switch is still above -1, and one second later the
        // switch has sunk to -1.
        game.Press(KeyCode.D, 5);
        Assert.Equal(0.5f, game.Height(2.5f, 1.5f));
        Assert.True(game.Height(2.5f, -1.5f) > -1f);
        game.Do("wait 1");
        Assert.Equal(-1f, game.Height(2.5f, -1.5f));
        Assert.Equal(0.5f, game.Height(2.5f, 1.5f));
    }

    [Fact]
    public void PlayerASwitchLeavesAMirrorTileThatAPlayerStandsOn()
    {
        // LittleGhost_LP first moves onto (2.5, 1.5), so when Squid's switch then sinks, the
        // paired tile under it is not raised and stays at -1.
        var game = new Game(1).Do("DownArrow", "D");
        Assert.Equal("LittleGhost_LP: at (2.5, 0.0, 1.5)", game.Line("LittleGhost_LP"));
        Assert.Equal(-1f, game.Height(2.5f, 1.5f));
        Assert.Equal(-1f, game.Height(2.5f, -1.5f));
    }

    [Fact]
    public void PlayerBStepsOntoABlackTileFoundFromTheTileBelow()
    {
        // RightArrow takes LittleGhost_LP from (1.5, 0, 1.5) to (1.5, 0, 2.5); its text shows z
        // after X and x after Z. The UpArrow toward (0.5, 2.5) is refused, so the text stays.
        var game = new Game(1).Do("RightArrow");
        Assert.Equal("LittleGhost_LP: at (1.5, 0.0, 2.5)", game.Line("LittleGhost_LP"));
        Assert.Equal("LittleGhost_LP Position: text \"X: 2.5\\n Z: 1.5\"", game.Line("LittleGhost_LP Position"));
        Assert.Contains("sound: LittleGhost_LP walk", game.Said());
        game.Do("UpArrow");
        Assert.Equal("LittleGhost_LP Position: text \"X: 2.5\\n Z: 1.5\"", game.Line("LittleGhost_LP Position"));
    }

    [Fact]
    public void PlayerBChecksOnlyTheNextTileInOneDirection()
    {
        var game = new Game(1).Do("RightArrow");
        // With the tile at (2.5, 2.5) switched off, the DownArrow finds nothing to step on and is
        // refused.
        game.Tile(2.5f, 2.5f).SetActive(false);
        game.Do("DownArrow");
        Assert.Equal("LittleGhost_LP: at (1.5, 0.0, 2.5)", game.Line("LittleGhost_LP"));
        // UpArrow and LeftArrow held together try only LeftArrow, so z falls to 1.5 and x stays
        // 1.5.
        game.Press(KeyCode.UpArrow, KeyCode.LeftArrow, 60);
        Assert.Equal("LittleGhost_LP: at (1.5, 0.0, 1.5)", game.Line("LittleGhost_LP"));
    }

    /// <summary>
    /// Each case ends with a refused step and checks where LittleGhost_LP stays and which reason is
    /// logged just before the warning sound: the second DownArrow aims at (3.5, 1.5), the last
    /// RightArrow of the second case at (2.5, 3.5), UpArrow from (1.5, 2.5) at (0.5, 2.5), and
    /// LeftArrow from the start at (1.5, 0.5).
    /// </summary>
    [Theory]
    [InlineData("DownArrow DownArrow", "(2.5, 0.0, 1.5)", "高度太高无法行进")]
    [InlineData("RightArrow DownArrow RightArrow", "(2.5, 0.0, 2.5)", "行走方向的方块材质不是黑色")]
    [InlineData("RightArrow UpArrow", "(1.5, 0.0, 2.5)", "行走方向有障碍物")]
    [InlineData("LeftArrow", "(1.5, 0.0, 1.5)", "行走方向有障碍物")]
    public void PlayerBIsRefused(string keys, string at, string reason)
    {
        var game = new Game(1).Do(keys.Split(' '));
        Assert.Equal("LittleGhost_LP: at " + at, game.Line("LittleGhost_LP"));
        string said = game.Said();
        Assert.EndsWith("log: " + reason + "\nsound: LittleGhost_LP warnning\n", said);
    }

    [Fact]
    public void PlayerBSwitchSinksItsTileAndDropsTheRaisedMirror()
    {
        // UpArrow takes LittleGhost_LP onto the switch at (0.5, 1.5), which sinks to -1 together
        // with its pair at (0.5, -1.5); that is the tile that refused Squid's W in
        // PlayerAIsRefusedByARaisedTile, and now Squid steps onto it.
        var game = new Game(1).Do("UpArrow");
        Assert.Equal(-1f, game.Height(0.5f, 1.5f));
        Assert.Equal(-1f, game.Height(0.5f, -1.5f));
        game.Do("W", "D", "W");
        Assert.Equal("Squid: at (0.5, 0.0, -1.5)", game.Line("Squid"));
    }

    [Theory]
    [InlineData(1, KeyCode.LeftShift, "Squid")]
    [InlineData(1, KeyCode.RightAlt, "LittleGhost_LP")]
    [InlineData(4, KeyCode.LeftAlt, "Squid")]
    [InlineData(4, KeyCode.RightShift, "LittleGhost_LP")]
    public void JumpKeysPushThePlayerUp(int scene, KeyCode key, string player)
    {
        // A jump key held for one frame plays the jump sound and leaves a vertical velocity of 5;
        // the coop and versus scenes use different keys for the same player.
        var game = new Game(scene);
        game.Press(key, 0);
        Assert.Equal("sound: " + player + " jump\n", game.Said());
        Assert.Equal(5f, game.Find(player).GetComponent<Rigidbody>().velocity.y);
    }

    [Fact]
    public void BoardShadesLowTilesAndTintsTheTilesUnderMovingPlayers()
    {
        // Before anyone moves, (1.5, 2.5) and (3.5, 1.5) are black and the other sampled tiles are
        // white.
        var game = new Game(1);
        Assert.Equal(Color.black, game.Colour(1.5f, 2.5f));
        Assert.Equal(Color.black, game.Colour(3.5f, 1.5f));
        Assert.Equal(Color.white, game.Colour(2.5f, 3.5f));
        Assert.Equal(Color.white, game.Colour(0.5f, 0.5f));
        Assert.Equal(Color.white, game.Colour(1.5f, 1.5f));
        // After the moves the tile under Squid is red and the one under LittleGhost_LP blue, while
        // (1.5, 1.5), which LittleGhost_LP has left, turns black; once Squid steps back, (1.5,
        // -2.5) is white again.
        game.Do("W", "RightArrow");
        Assert.Equal(Color.red, game.Colour(1.5f, -2.5f));
        Assert.Equal(Color.blue, game.Colour(1.5f, 2.5f));
        Assert.Equal(Color.black, game.Colour(1.5f, 1.5f));
        game.Do("S");
        Assert.Equal(Color.white, game.Colour(1.5f, -2.5f));
    }

    [Fact]
    public void SunkSwitchReleasesTheShadedTileBehindIt()
    {
        var game = new Game(1);
        // (2.5, -0.5) starts black and is white 0.2 s after Squid steps onto the switch at (2.5,
        // -1.5).
        Assert.Equal(Color.black, game.Colour(2.5f, -0.5f));
        game.Do("D", "wait 0.2");
        Assert.Equal(Color.white, game.Colour(2.5f, -0.5f));
    }

    [Fact]
    public void EndPanelOpensOnlyWhenBothPlayersStandOnAGoal()
    {
        // Two W steps put Squid on (0.5, -2.5) and the panel stays shut; it opens only once
        // LittleGhost_LP reaches (1.5, 3.5) as well.
        var game = new Game(1).Do("W", "W");
        Assert.False(game.Find("EndPanel").activeSelf);
        game.Do("RightArrow", "RightArrow");
        Assert.True(game.Find("EndPanel").activeSelf);
    }

    [Fact]
    public void LeavingTheGoalClearsTheArrival()
    {
        // Squid reaches the goal and steps off before LittleGhost_LP arrives, so both are never on
        // a goal together and the panel stays shut.
        var game = new Game(1).Do("W", "W", "S", "RightArrow", "RightArrow");
        Assert.False(game.Find("EndPanel").activeSelf);
    }

    [Fact]
    public void EndPanelGrowsHidesThenShowsTheFinalPanelAndStopsTheTimer()
    {
        // The second RightArrow reaches the goal; 33 frames later the panel height is between 100
        // and 200. By 0.6 s later the panel is hidden at its full 300 and Retry2 is not yet shown;
        // 0.2 s after that Retry2 shows and the timer is paused.
        var game = new Game(1).Do("W", "W", "RightArrow");
        game.Press(KeyCode.RightArrow, 33);
        var panel = (RectTransform)game.Find("Panel").transform;
        Assert.InRange(panel.sizeDelta.y, 100f, 200f);
        game.Do("wait 0.6");
        Assert.False(panel.gameObject.activeSelf);
        Assert.Null(game.Line("Retry2"));
        Assert.Equal(300f, panel.sizeDelta.y);
        game.Do("wait 0.2");
        Assert.NotNull(game.Line("Retry2"));
        Assert.True(game.Find("Timer").GetComponent<UIWinning>().isPaused);
    }

    [Fact]
    public void TimerShowsMinutesAndSeconds()
    {
        // 74.5 s reads as 01:15, the half second showing as the next whole second.
        var game = new Game(1).Do("wait 74.5");
        Assert.Equal("Timer: text \"01:15\"", game.Line("Timer"));
    }

    [Fact]
    public void StopAndContinueHoldAndResumeTheTimer()
    {
        // The timer reads 00:03 after 2.5 s running and 3 s stopped, so stopped time is not
        // counted; 2 s more after Continue makes 4.5 s, read as 00:05.
        var game = new Game(1).Do("wait 2.5", "click Stop", "wait 3");
        Assert.Equal("Timer: text \"00:03\"", game.Line("Timer"));
        game.Do("click Continue", "wait 2");
        Assert.Equal("Timer: text \"00:05\"", game.Line("Timer"));
    }

    [Fact]
    public void StopPausesTheLevelAndContinueResumesIt()
    {
        // Stop sets timeScale to 0, pauses the music, shows the pause text and swaps Stop for
        // Continue; a W tapped while paused leaves Squid where it is. Continue undoes each of
        // these.
        var game = new Game(1).Do("click Stop");
        AudioSource music = game.Find("Music").GetComponent<AudioSource>();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.Equal("PauseText: text \"Paused\"", game.Line("PauseText"));
        Assert.Null(game.Line("Stop"));
        game.Do("W");
        Assert.Equal("Squid: at (2.5, 0.0, -2.5)", game.Line("Squid"));
        game.Do("click Continue");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.Equal("PauseText: text \"Paused\" hidden", game.Line("PauseText"));
        Assert.Null(game.Line("Continue"));
        Assert.NotNull(game.Line("Stop"));
    }

    [Fact]
    public void OptionButtonTogglesTheOptionPanel()
    {
        // The option panel, seen through MusicToggle, opens on the first click of Option and
        // closes on the second.
        var game = new Game(1);
        Assert.Null(game.Line("MusicToggle"));
        game.Do("click Option");
        Assert.NotNull(game.Line("MusicToggle"));
        game.Do("click Option");
        Assert.Null(game.Line("MusicToggle"));
    }

    /// <summary>
    /// From a stopped level 2, Home returns to the menu, Back returns with the level panel open,
    /// and Retry rebuilds level 2 with Squid back at its start, so a W again lands on (1.5, 0,
    /// -2.5).
    /// </summary>
    [Theory]
    [InlineData("Home", 0, false)]
    [InlineData("Back", 0, true)]
    [InlineData("Retry", 2, false)]
    public void MenuButtonsLeaveOrReloadTheLevel(string button, int scene, bool levelPanel)
    {
        var game = new Game(2).Do("W", "click Stop", "click " + button);
        Assert.Equal(scene, game.Scene);
        Assert.Equal(levelPanel, game.Line("Coop1") != null);
        if (scene == 2) Assert.Equal("Squid: at (1.5, 0.0, -2.5)", game.Do("W").Line("Squid"));
    }

    [Fact]
    public void NextLevelLoadsTheFollowingLevel()
    {
        // Both players reach their goals, 0.3 s lets the final panel appear, and Next moves from
        // level 1 to level 2.
        var game = new Game(1).Do("W", "W", "RightArrow", "RightArrow", "wait 0.3", "click Next");
        Assert.Equal(2, game.Scene);
    }

    [Fact]
    public void NextLevelOnTheLastLevelDisablesItselfAndRetryReloads()
    {
        // On level 3 Next stays on the level, shows its disabled sprite, disables its button and
        // plays the error sound. A later hover and click make no sound, and Retry2 still rebuilds
        // the level.
        var game = new Game(3).Do("W", "W", "RightArrow", "RightArrow", "wait 0.3");
        game.Said();
        game.Do("click Next");
        Assert.Equal(3, game.Scene);
        Assert.Equal("Next: sprite next disabled, button disabled", game.Line("Next"));
        Assert.Equal("sound: error\n", game.Said());
        game.Do("hover Next", "click Next");
        Assert.Equal("", game.Said());
        game.Do("click Retry2");
        Assert.Equal("Squid: at (2.5, 0.0, -2.5)", game.Line("Squid"));
    }

    [Fact]
    public void LevelTriggersPlayTheSelectAndClickSounds()
    {
        // A hover on a level trigger plays select and a click plays click, in that order.
        var game = new Game(1).Do("hover GotIt", "click GotIt");
        Assert.Equal("sound: select\nsound: click\n", game.Said());
    }

    [Fact]
    public void OptionNextAndPreviousStepThroughTheLevels()
    {
        // Option's NextLevel and PreviousLevel move one build index up and down.
        var game = new Game(2).Do("click Option", "click NextLevel");
        Assert.Equal(3, game.Scene);
        game.Do("click Option", "click PreviousLevel");
        Assert.Equal(2, game.Scene);
    }

    /// <summary>
    /// At level 1 PreviousLevel, and at level 3 NextLevel, keeps the level and swaps to its
    /// disabled sprite. It also disables its button and its EventTrigger and plays the error sound.
    /// </summary>
    [Theory]
    [InlineData(1, "PreviousLevel", "previous disabled")]
    [InlineData(3, "NextLevel", "next disabled")]
    public void OptionStepsStopAtTheEndsOfTheSet(int scene, string button, string sprite)
    {
        var game = new Game(scene).Do("click Option");
        game.Said();
        game.Do("click " + button);
        Assert.Equal(scene, game.Scene);
        Assert.Equal(button + ": sprite " + sprite + ", button disabled", game.Line(button));
        Assert.Equal("sound: error\n", game.Said());
        Assert.False(game.Find(button).GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled);
    }

    [Fact]
    public void OptionTogglesPauseTheMusicAndMuteTheEffects()
    {
        // MusicToggle pauses and then resumes the music. EffectToggle first silences the click of
        // GotIt, and its second click plays a click again.
        var game = new Game(1).Do("click Option", "click MusicToggle");
        Assert.False(game.Find("Music").GetComponent<AudioSource>().isPlaying);
        game.Do("click MusicToggle");
        Assert.True(game.Find("Music").GetComponent<AudioSource>().isPlaying);
        game.Do("click EffectToggle");
        game.Said();
        game.Do("click GotIt");
        Assert.Equal("", game.Said());
        game.Do("click EffectToggle");
        Assert.Equal("sound: click\n", game.Said());
    }

    [Fact]
    public void GotItClosesTheExplanation()
    {
        // After GotIt the explanation no longer shows on screen.
        var game = new Game(1).Do("click GotIt");
        Assert.Null(game.Line("Explanation"));
    }

    [Fact]
    public void MouseWheelTurnsTheView()
    {
        // A scroll of 0.1 turns CameraRig by 33.3 degrees about y.
        var game = new Game(1).Do("scroll 0.1");
        Assert.Equal("CameraRig: rotation (0.0, 33.3, 0.0)", game.Line("CameraRig"));
    }
}
