/*
 * Drives the main menu through Player commands and checks the saved scores, audio state, panel
 * visibility and ad calls that follow a launch or a click. Each test launches after GameTest has
 * deleted the preferences file, so anything written with PlayerPrefs before Player.Launch acts as
 * what an earlier session saved. Commands run in order, and the waits give tweened scales and
 * audio changes time to finish before the assertions read them.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void LaunchShowsTheSavedScoresPlaysTheMusicAndRequestsTheBanner()
    {
        // SCORE and BEST are seeded before launch because the menu has no other source for these
        // numbers.
        PlayerPrefs.SetInt("SCORE", 3);
        PlayerPrefs.SetInt("BEST", 7);
        Player.Launch();
        Run("wait 0.6");
        Assert.Equal("3", TextAt("Canvas/MainPanel/ScoreNum"));
        Assert.Equal("7", TextAt("Canvas/MainPanel/BestNum"));
        var bgm = AudioManager.Instance.BGM;
        // With no BGM key saved, the music starts playing at volume 0.1 and unmuted.
        Assert.Equal(("playing", 0.1f, false), (bgm.playState, bgm.volume, bgm.mute));
        // Ad requests appear only as "activity:" lines on the console, which GameTest redirects
        // into Output.
        Assert.Contains("activity: internalShowAdmob()", Output.ToString());
        // Precision 3 rounds both values to three decimals, so any eye height that rounds to 0.828
        // passes.
        Assert.Equal(0.828f, Game.Eye.position.y, 3);
        // The texture only has to be one of the planeTex entries, so whichever one is chosen
        // passes.
        Assert.Contains(Game.plane.GetComponent<MeshRenderer>().material.mainTexture, Game.planeTex);
    }

    [Fact]
    public void StartBeginsPlayOnTheScorePanel()
    {
        Player.Launch();
        Run("click Canvas/MainPanel/StartBtn");
        // Start plays the button clip and hides the banner that was requested at launch.
        Assert.Equal(("button", "playing"), (AudioManager.Instance.sound.clip.name, AudioManager.Instance.sound.playState));
        Assert.Contains("activity: internalHideAdmob()", Output.ToString());
        Assert.Equal(GameState.State.Play, GameState.state);
        Assert.False(Find("Canvas/MainPanel").gameObject.activeSelf);
        Assert.True(Find("Canvas/ScorePanel").gameObject.activeSelf);
    }

    [Fact]
    public void SoundButtonsMuteTheEffectsAndTheNextLaunchKeepsTheChoice()
    {
        Player.Launch();
        Run("click Canvas/MainPanel/SoundBtn/SoundOffBtn");
        // The sound toggle starts in its on state, so the off button is hidden and the first click
        // does nothing.
        Assert.Contains("SoundOffBtn is hidden and can't be touched", Output.ToString());
        Run("click Canvas/MainPanel/SoundBtn/SoundOnBtn", "wait 0.3");
        var audio = AudioManager.Instance;
        // Muting covers the three effect sources and leaves the music source alone.
        Assert.True(audio.sound.mute && audio.lavaCome.mute && audio.countDown.mute && !audio.BGM.mute);
        // Reading with a default of 0 makes a missing SUD key fail, so this proves 1 was written.
        Assert.Equal(1, PlayerPrefs.GetInt("SUD", 0));
        // Scale 0 hides a button and scale 1 shows it, so only the off button is visible after
        // muting.
        Assert.Equal((0f, 1f), (Scale("Canvas/MainPanel/SoundBtn/SoundOnBtn"), Scale("Canvas/MainPanel/SoundBtn/SoundOffBtn")));

        // This second launch must restore the mute state and the button scales from the SUD value
        // saved above.
        Player.Launch();
        Assert.True(AudioManager.Instance.sound.mute);
        Assert.Equal((0f, 1f), (Scale("Canvas/MainPanel/SoundBtn/SoundOnBtn"), Scale("Canvas/MainPanel/SoundBtn/SoundOffBtn")));
        Run("click Canvas/MainPanel/SoundBtn/SoundOffBtn", "wait 0.3");
        Assert.False(AudioManager.Instance.countDown.mute);
        // Reading with a default of 1 proves that 0 was written, not that the key is absent.
        Assert.Equal(0, PlayerPrefs.GetInt("SUD", 1));
        Assert.Equal((1f, 0f), (Scale("Canvas/MainPanel/SoundBtn/SoundOnBtn"), Scale("Canvas/MainPanel/SoundBtn/SoundOffBtn")));
    }

    [Fact]
    public void MusicButtonsStopTheMusicAndTheNextLaunchKeepsTheChoice()
    {
        Player.Launch();
        Run("click Canvas/MainPanel/MusicBtn/MusicOnBtn", "wait 0.3");
        Assert.Equal(("stopped", true), (AudioManager.Instance.BGM.playState, AudioManager.Instance.BGM.mute));
        Assert.Equal(1, PlayerPrefs.GetInt("BGM", 0));

        Player.Launch();
        Assert.Equal(("stopped", true), (AudioManager.Instance.BGM.playState, AudioManager.Instance.BGM.mute));
        Assert.Equal((0f, 1f), (Scale("Canvas/MainPanel/MusicBtn/MusicOnBtn"), Scale("Canvas/MainPanel/MusicBtn/MusicOffBtn")));
        // No wait follows this click, so the music restarts and 0 is stored within the click
        // itself.
        Run("click Canvas/MainPanel/MusicBtn/MusicOffBtn");
        Assert.Equal(("playing", false), (AudioManager.Instance.BGM.playState, AudioManager.Instance.BGM.mute));
        Assert.Equal(0, PlayerPrefs.GetInt("BGM", 1));
    }

    [Fact]
    public void EscapeOpensAndClosesTheQuitDialogAndYesQuits()
    {
        Player.Launch();
        Run("esc", "wait 0.4");
        // The first Escape shrinks the main panel to 0 and grows the quit dialog to 1 within 0.4
        // s.
        Assert.Equal((0f, 1f), (Scale("Canvas/MainPanel"), Scale("Canvas/QuitPanel/QuitBG")));
        Run("esc", "wait 0.4");
        Assert.False(Find("Canvas/QuitPanel").gameObject.activeSelf);
        Assert.Equal(1f, Scale("Canvas/MainPanel"));

        // The dialog's X button closes it in the same way as a second Escape.
        Run("esc", "wait 0.4", "click Canvas/QuitPanel/QuitBG/XBtn", "wait 0.4");
        Assert.False(Find("Canvas/QuitPanel").gameObject.activeSelf);
        Assert.Equal(1f, Scale("Canvas/MainPanel"));

        Run("esc", "wait 0.4", "click Canvas/QuitPanel/QuitBG/YesBtn");
        // Yes is seen to quit through Engine.quit being set.
        Assert.True(Engine.quit);
    }
}
