/*
 * Covers the revive offer after a fall at score 6: its timer running out into game over, the
 * decline button, and a rewarded video that brings the Man back after a countdown. It also checks
 * the advertisement calls and that their object is kept across launches. _fallAtSix and
 * _assertGameOver share the opening and closing steps. Output is cleared during setup, so later
 * checks see only ad calls made from the fall onward. The tests write GameManager fields such as
 * index directly, which jumps the score instead of playing up to it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ReviveTests : GameTest
{
    /// <summary>
    /// A run at score 6 whose Man falls below the floor; the revive panel is up 0.4 s later.
    /// </summary>
    private void _fallAtSix()
    {
        Player.Launch();
        Run("wait 0.5", "click Canvas/MainPanel/StartBtn");
        // Writing index directly gives the fall a score of 6, the case these tests expect to open
        // the revive panel.
        Game.index = 6;
        // Clearing the writer drops the banner calls made at launch and at Start, so a later
        // Contains can match only a call made after the fall.
        Output.GetStringBuilder().Clear();
        Man.position = new Vector3(0, -0.6f, -1.8f);
        Run("wait 0.4");
    }

    [Fact]
    public void AFallFromScoreSixOffersARevivalThatCountsDownToGameOver()
    {
        _fallAtSix();
        // During the offer the music is paused rather than stopped, and 6 is already saved as both
        // SCORE and BEST because BEST started empty.
        Assert.Equal("paused", AudioManager.Instance.BGM.playState);
        Assert.Equal((6, 6), (PlayerPrefs.GetInt("SCORE", 0), PlayerPrefs.GetInt("BEST", 0)));
        Assert.Equal(1, Scale("Canvas/RevivePanel/ReviveBG"), 3);
        Assert.Contains("activity: internalShowAdmob()", Output.ToString());

        Run("wait 2.6");
        // At 2.6 s into the offer, the round timer's fill lies between 0.5 and 0.65.
        float fill = Find("Canvas/RevivePanel/ReviveBG/TimeRound").GetComponent<Image>().fillAmount;
        Assert.InRange(fill, 0.5f, 0.65f);
        // The number shown is the fill times 5 rounded up: a fill of 0.6 gives 3, and a fill of
        // 0.55 gives 2.75, which shows as 3.
        Assert.Equal(Mathf.CeilToInt(fill * 5).ToString(), TextAt("Canvas/RevivePanel/ReviveBG/TimeNum"));
        // The state stays Empty while the offer waits for an answer.
        Assert.Equal(GameState.State.Empty, GameState.state);

        // Three more seconds outlast the timer, so the number reaches 0 and the run ends.
        Run("wait 3");
        Assert.Equal("0", TextAt("Canvas/RevivePanel/ReviveBG/TimeNum"));
        _assertGameOver();
    }

    /// <summary>
    /// The death sound and the score panel hidden at once, then the revive panel closed and the over panel in.
    /// </summary>
    private static void _assertGameOver()
    {
        Assert.Equal("death", AudioManager.Instance.sound.clip.name);
        Assert.False(Find("Canvas/ScorePanel").gameObject.activeSelf);
        Run("wait 0.8");
        Assert.False(Find("Canvas/RevivePanel").gameObject.activeSelf);
        Assert.Equal(1, Scale("Canvas/OverPanel"), 3);
        // Both numbers read 6 because the fall saved 6 into SCORE and BEST.
        Assert.Equal(("6", "6"), (TextAt("Canvas/OverPanel/ScoreNum"), TextAt("Canvas/OverPanel/BestNum")));
    }

    [Fact]
    public void DecliningTheRevivalEndsTheRunAtOnce()
    {
        _fallAtSix();
        // X ends the offer early, so game over follows without any wait.
        Run("click Canvas/RevivePanel/ReviveBG/XBtn");
        _assertGameOver();
    }

    [Fact]
    public void AWatchedVideoRevivesTheManOnceAfterACountdown()
    {
        Player.Launch();
        Run("wait 0.5", "click Canvas/MainPanel/StartBtn");
        // The Man falls to the floor, which turns to lava; the second cube pushes him, then the lava takes him.
        var lastCube = Game.cube[Game.result[1]].transform;
        // Index 4, held for 0.5 s, brings the lava; index 6 then sets the score the death counts
        // at, and after 2 s the Man has died in the lava.
        Game.index = 4;
        Run("wait 0.5");
        Game.index = 6;
        Run("wait 2");
        int score = Game.index;
        // The bubble effect playing marks a death in the lava.
        Assert.True(Game.bubbleEffect.isPlaying);
        Assert.True(Find("Canvas/RevivePanel").gameObject.activeSelf);

        Run("click Canvas/RevivePanel/ReviveBG/CtnBtn");
        // CtnBtn requests the rewarded video and starts the countdown sound at once.
        Assert.Contains("activity: interShowRewardedVideo()", Output.ToString());
        Assert.Equal("playing", AudioManager.Instance.countDown.playState);
        Run("wait 0.34");
        // After 0.34 s the panel is closed, the bubbles have stopped, and both the kept cube and
        // the Man are back at z -1.8.
        Assert.False(Find("Canvas/RevivePanel").gameObject.activeSelf);
        Assert.False(Game.bubbleEffect.isPlaying);
        Assert.Equal(-1.8f, lastCube.position.z, 4);
        Assert.True(Man.gameObject.activeSelf);
        Assert.Equal(-1.8f, Man.position.z, 4);

        var counted = new List<string>();
        // Samples the countdown text every 0.02 s until play resumes; the cap of 200 samples stops
        // the loop after 4 s of game time if play never resumes.
        while (GameState.state != GameState.State.Play && counted.Count < 200)
        {
            counted.Add(TextAt("Canvas/ScorePanel/CountDownTex"));
            Run("wait 0.02");
        }
        // Distinct keeps first appearances in order, so the texts must come as 3, 2, 1, GO! with
        // nothing else among them.
        Assert.Equal(new[] { "3", "2", "1", "GO!" }, counted.Distinct());
        Assert.Equal("playing", AudioManager.Instance.BGM.playState);
        // EndsWith requires the banner hide to be the last line printed once the countdown ends.
        Assert.EndsWith("activity: internalHideAdmob()", Output.ToString().Trim());
        // The revival keeps the score the run had before the fall.
        Assert.Equal(score, Game.index);

        // Shown again, the panel still takes the reward.
        UIManager.Instance.showRevivePanel();
        Run("wait 0.1", "click Canvas/RevivePanel/ReviveBG/CtnBtn", "wait 0.34");
        Assert.False(Find("Canvas/RevivePanel").gameObject.activeSelf);

        // A later fall goes straight to the over panel and does not offer another revival.
        Man.position = new Vector3(0, -0.6f, -1.8f);
        Run("wait 1.5");
        Assert.False(Find("Canvas/RevivePanel").gameObject.activeSelf);
        Assert.Equal(1, Scale("Canvas/OverPanel"), 3);
    }

    [Fact]
    public void EachAdCallReachesTheActivityAndTheAdvertisementOutlivesAReload()
    {
        Player.Launch();
        // Each call prints one activity line, so the last eight lines must match these eight calls
        // in order.
        var ad = Advertisement.Instance;
        ad.ShowAdmobBar();
        ad.HideAdmobBar();
        ad.ShowInterstitial();
        ad.ShowRewardedVideo();
        ad.ShowRectAdmob();
        ad.HideRectAdmob();
        ad.ShowAppRate();
        // ModelEvent passes its number as the argument of the logged call.
        ad.ModelEvent(3);
        var calls = Output.ToString().Split('\n').Where(l => l.StartsWith("activity: ")).TakeLast(8);
        Assert.Equal(new[] { "internalShowAdmob()", "internalHideAdmob()", "interShowInterstitial()", "interShowRewardedVideo()",
            "internalShowAdmobRect()", "internalHideAdmobRect()", "internalShowApp()", "internalflurrylogeventClickItem(3)" },
            calls.Select(l => l.Substring("activity: ".Length).Trim()));

        Player.Launch();
        // After a relaunch, the object named Advertisement is still the one held before, so the
        // same object survives the reload.
        Assert.Same(ad.gameObject, GameObject.Find("Advertisement"));
    }
}
