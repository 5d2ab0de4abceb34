/*
 * Drives the main menu, build index 0, through the Game helper: each test clicks or hovers named
 * objects and checks the screen, the printed sounds, the music source and the active scene.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartOpensTheLevelPanelAndCloseShutsIt()
    {
        var game = new Game(0);
        Assert.Null(game.Line("Coop1"));
        game.Do("click Start");
        Assert.Equal("Coop1: sprite Coop1, button", game.Line("Coop1"));
        game.Do("click Close");
        Assert.Null(game.Line("Coop1"));
    }

    [Fact]
    public void SoundButtonPausesThenPlaysTheMusicAndSwapsTheSpeaker()
    {
        var game = new Game(0);
        AudioSource music = game.Find("Music").GetComponent<AudioSource>();
        // The first click pauses the music and shows the speaker-off sprite; the second plays the
        // menu music again and shows the speaker-on sprite.
        game.Do("click Sound");
        Assert.False(music.isPlaying);
        Assert.Equal("Sound: sprite speaker off, button", game.Line("Sound"));
        game.Said();
        game.Do("click Sound");
        Assert.True(music.isPlaying);
        Assert.StartsWith("sound: menu music", game.Said());
        Assert.Equal("Sound: sprite speaker on, button", game.Line("Sound"));
    }

    [Fact]
    public void QuitEndsTheApplicationAndNoFrameRunsAfter()
    {
        var game = new Game(0);
        game.Do("click Quit");
        Assert.True(Application.quitRequested);
        // After Quit, a one-second wait leaves Time.time unchanged, so no frame runs.
        float stopped = Time.time;
        game.Do("wait 1");
        Assert.Equal(stopped, Time.time);
    }

    [Fact]
    public void MenuTriggersPlayTheSelectAndClickSounds()
    {
        var game = new Game(0);
        game.Do("hover Start");
        Assert.Equal("sound: select\n", game.Said());
        // Dot plays no click sound, unlike Quit.
        game.Do("click Dot");
        Assert.Equal("", game.Said());
        game.Do("click Quit");
        Assert.Equal("sound: click\n", game.Said());
    }

    [Fact]
    public void LevelButtonsLoadTheirBuildIndex()
    {
        // Versus2 loads build index 5, whose GameController carries a CompGC.
        var game = new Game(0).Do("click Start", "click Versus2");
        Assert.Equal(5, game.Scene);
        Assert.NotNull(game.Find("GameController").GetComponent<CompGC>());
    }

    [Fact]
    public void DotTogglesBetweenItsSprites()
    {
        var game = new Game(0).Do("click Dot");
        Assert.Equal("Dot: sprite dot selected", game.Line("Dot"));
        game.Do("click Dot");
        Assert.Equal("Dot: sprite dot", game.Line("Dot"));
    }
}
