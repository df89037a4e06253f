/*
 * Checks what follows a finished run: the over panel's Retry, Menu and Escape paths, the play-time
 * total that triggers an interstitial, and preferences that outlast the player process. Runs end
 * through _dieAfter, which moves the Man below the floor instead of playing him to a death. The
 * last test starts the built Player.dll twice as child processes and feeds commands on standard
 * input, so the second process can see only what the first saved to disk.
 */
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class OverPanelTests : GameTest
{
    /// <summary>
    /// Starts a run, lets the Man fall below the floor and waits for the over panel; the run lasts this long.
    /// </summary>
    private static void _dieAfter(float seconds)
    {
        // The 0.5 s wait lets the Man land on the first cube before Start, which is why these runs
        // score 1.
        Run("wait 0.5", "click Canvas/MainPanel/StartBtn", $"wait {seconds}");
        // At y -0.6 the Man is under the floor, which ends the run; the 1.2 s wait covers the over
        // panel's arrival.
        Man.position = new Vector3(0, -0.6f, -1.8f);
        Run("wait 1.2");
    }

    [Fact]
    public void RetryReloadsTheSceneAndStartsPlayAtOnce()
    {
        Player.Launch();
        _dieAfter(0);
        var oldGame = Game;
        Run("click Canvas/OverPanel/RetryBtn");
        Assert.Equal("button", AudioManager.Instance.sound.clip.name);
        // RETRY is 1 while the scene reloads and returns to 0 once the new scene is playing, so
        // only that one reload skips the menu.
        Assert.Equal(1, PlayerPrefs.GetInt("RETRY", 0));
        Run("wait 0.24");
        // NotSame proves the reload created a new GameManager.
        Assert.NotSame(oldGame, Game);
        Assert.Equal(GameState.State.Play, GameState.state);
        Assert.True(Find("Canvas/ScorePanel").gameObject.activeSelf);
        Assert.False(Find("Canvas/MainPanel").gameObject.activeSelf);
        // The new run is already under way at score 1, with the Man at y 0.185.
        Assert.Equal(0.185f, Man.position.y, 3);
        Assert.Equal(1, Game.index);
        Assert.Equal(0, PlayerPrefs.GetInt("RETRY", 1));

        // A plain launch shows the menu again because RETRY went back to 0.
        Player.Launch();
        Assert.True(Find("Canvas/MainPanel").gameObject.activeSelf);
        Assert.Equal(GameState.State.Empty, GameState.state);
    }

    [Fact]
    public void MenuButtonOrEscapeGoesBackToTheMenuWithTheLastScoreAndTheBest()
    {
        PlayerPrefs.SetInt("BEST", 5);
        Player.Launch();
        // The same death and checks run once for each way of leaving the over panel, and
        // preferences carry over between the passes.
        foreach (var command in new[] { "click Canvas/OverPanel/MenuBtn", "esc" })
        {
            _dieAfter(0);
            Run(command, "wait 0.3");
            Assert.True(Find("Canvas/MainPanel").gameObject.activeSelf);
            Assert.False(Find("Canvas/OverPanel").gameObject.activeSelf);
            Assert.Equal(GameState.State.Empty, GameState.state);
            // The score is the 1 earned on the first cube, and the best stays at the seeded 5
            // because 1 is lower.
            Assert.Equal(("1", "5"), (TextAt("Canvas/MainPanel/ScoreNum"), TextAt("Canvas/MainPanel/BestNum")));
        }
    }

    [Fact]
    public void PlayTimeAddsUpAcrossRunsUntilFiftySecondsBringTheInterstitial()
    {
        // A saved DURATION of 45 s puts the total just below the fifty-second threshold.
        PlayerPrefs.SetFloat("DURATION", 45);
        Player.Launch();
        _dieAfter(0);
        // The first short run adds one to three seconds and stays under fifty, so no interstitial
        // is requested.
        Assert.InRange(PlayerPrefs.GetFloat("DURATION", 0), 46, 48);
        Assert.DoesNotContain("interShowInterstitial", Output.ToString());

        Run("click Canvas/OverPanel/MenuBtn", "wait 0.3");
        // A 3 s run pushes the total past fifty, which requests the interstitial and resets
        // DURATION to 0.
        _dieAfter(3);
        Assert.Contains("activity: interShowInterstitial()", Output.ToString());
        Assert.Equal(0, PlayerPrefs.GetFloat("DURATION", -1));
    }

    private static string _play(string input)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using var player = Process.Start(start);
        player.StandardInput.Write(input);
        // Closing standard input ends the command list; ReadToEnd then collects everything printed
        // before WaitForExit returns.
        player.StandardInput.Close();
        string output = player.StandardOutput.ReadToEnd();
        player.WaitForExit();
        return output;
    }

    [Fact]
    public void TheBestAndTheSoundAndMusicChoicesSurviveQuittingThePlayer()
    {
        // Mutes sound and music, plays for about 3 s, backs out to the menu and quits with Yes;
        // the final look is sent after the quit.
        string first = _play("click Canvas/MainPanel/SoundBtn/SoundOnBtn\nclick Canvas/MainPanel/MusicBtn/MusicOnBtn\n" +
            "wait 0.5\nclick Canvas/MainPanel/StartBtn\nwait 3\nesc\nwait 0.3\nesc\nwait 0.4\nclick Canvas/QuitPanel/QuitBG/YesBtn\nlook\n");
        Assert.DoesNotContain("state ", first);

        // A new process given only "look" shows what the first process saved: a best of 2, both
        // sources muted, and the off buttons listed in brackets.
        string second = _play("look\n");
        Assert.Contains("Canvas/MainPanel/BestNum: 2", second);
        Assert.Contains("sound: - stopped, muted", second);
        Assert.Contains("BGM: bgm stopped, muted", second);
        Assert.Contains("[Canvas/MainPanel/SoundBtn/SoundOffBtn]", second);
        Assert.Contains("[Canvas/MainPanel/MusicBtn/MusicOffBtn]", second);
    }
}
