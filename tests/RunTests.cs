/*
 * Exercises a run in progress: the shuffled track of 18 cubes, its sliding speed, cubes recycled
 * as the score grows, jumping and spinning, scoring on landing, the lava that comes at score 4,
 * and death by being pushed. _z maps a track slot to the z of the cube that result places there,
 * wrapping at 18, so tests read the row by position rather than by cube index. Most tests start
 * with _startRun and then write Game.index to jump to the score being checked.
 */
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>
    /// For example, slot 20 reads result[2], the same cube as slot 2.
    /// </summary>
    private static float _z(int slot) => Game.cube[Game.result[slot % 18]].transform.position.z;

    /// <summary>
    /// Launches, lets the Man land on the first cube (score 1) and presses Start.
    /// </summary>
    private static void _startRun()
    {
        Player.Launch();
        Run("wait 0.5", "click Canvas/MainPanel/StartBtn");
    }

    [Fact]
    public void TheTrackIsAShuffledRowOfCubesThatSlidesTowardTheMan()
    {
        Player.Launch();
        // Sorting result must give 0 to 17, so it holds each cube index exactly once.
        Assert.Equal(Enumerable.Range(0, 18), Game.result.OrderBy(n => n));
        // The first four slots sit exactly 1.5 apart from -1.8 onward, rounded to two decimals for
        // the comparison.
        Assert.Equal(new[] { -1.8f, -3.3f, -4.8f, -6.3f }, Enumerable.Range(0, 4).Select(i => (float)Math.Round(_z(i), 2)));
        for (int i = 4; i < 18; i++)
        {
            // From slot 4 on, each gap is 0.8 to 0.9 plus 0.01 per slot, with a small tolerance;
            // for slot 10 that range is 0.9 to 1.0.
            Assert.InRange(_z(i - 1) - _z(i), 0.8f + i * 0.01f - 0.0001f, 0.9f + i * 0.01f + 0.0001f);
        }

        Run("wait 0.5", "click Canvas/MainPanel/StartBtn");
        // The speed is 1.2 at score 10 and 1.7 at both 35 and 60, measured as the distance slot 5
        // moves in one frame.
        foreach (var (score, speed) in new[] { (10, 1.2f), (35, 1.7f), (60, 1.7f) })
        {
            Game.index = score;
            float before = _z(5);
            Run("wait 0.02");
            // At speed 1.7 and a deltaTime of 0.02, the cube moves 0.034.
            Assert.Equal(speed * Time.deltaTime, _z(5) - before, 4);
        }
    }

    [Fact]
    public void FromScoreFourEachLandingMovesACubeToTheFarEnd()
    {
        _startRun();
        Game.index = 5;
        Run("wait 0.5");
        int score = Game.index;
        // The cube four slots behind moves to 1 past the cube 13 slots ahead. At score 6, slot 2
        // moves to 1 past slot 19 (result[1]); slot 2 and slot 20 share result[2], so the ring of
        // 18 stays in order.
        Assert.Equal(_z(score + 13) - 1, _z(score - 4), 4);
    }

    [Fact]
    public void ATapOnACubeJumpsOnceAndSpinsOnMultiplesOfFive()
    {
        _startRun();
        Game.index = 5;
        // At score 5 a tap plays the jump clip and lifts the Man above 0.3 within 0.1 s.
        Run("tap", "wait 0.1");
        Assert.Equal("jump", AudioManager.Instance.sound.clip.name);
        Assert.True(Man.position.y > 0.3f);
        float rising = Man.GetComponent<Rigidbody>().velocity.y;
        // A second tap in the air adds no lift, so the upward speed keeps falling.
        Run("tap", "wait 0.04");
        Assert.True(Man.GetComponent<Rigidbody>().velocity.y < rising);
        Run("wait 0.5");
        // A jump from score 5, a multiple of five, turns the Man to a y angle of 450; a jump from
        // score 6 leaves the angle at 450.
        Assert.Equal(450, Man.eulerAngles.y, 3);

        Game.index = 6;
        Run("tap", "wait 0.6");
        Assert.Equal(450, Man.eulerAngles.y, 3);
    }

    [Fact]
    public void LandingOnANewCubeScoresAndTheFloorOnlySounds()
    {
        Player.Launch();
        Run("wait 0.5");
        // Even before Start, dropping the Man onto the first cube scores 1.
        Man.position = new Vector3(0, 0.5f, -1.8f);
        Run("wait 0.5");
        Assert.Equal(1, Game.index);

        Run("click Canvas/MainPanel/StartBtn", "wait 1");
        // After 1 s the Man is on the floor, which plays land and leaves the score at 1; a jump to
        // the next cube plays cube and scores 2.
        Assert.Equal(("land", 1), (AudioManager.Instance.sound.clip.name, Game.index));
        Run("tap", "wait 0.6");
        Assert.Equal(("cube", 2), (AudioManager.Instance.sound.clip.name, Game.index));
        Assert.Equal("2", TextAt("Canvas/ScorePanel/ScoreNum"));
    }

    [Fact]
    public void AtScoreFourTheFloorTurnsToLavaWhichKillsAManOnTheFloor()
    {
        _startRun();
        Run("wait 0.2");
        // During play the floor texture scrolls, which shows as a positive y offset.
        Assert.True(Game.plane.GetComponent<MeshRenderer>().material.mainTextureOffset.y > 0);
        Game.index = 4;
        // Score 4 brings the lava sound and the LavaSky skybox.
        Run("wait 0.3");
        Assert.Equal("playing", AudioManager.Instance.lavaCome.playState);
        Assert.Equal("LavaSky", RenderSettings.skybox.name);
        Game.index = 5;
        Run("wait 0.1");
        Assert.Equal(0.5f, Game.lava.GetComponent<MeshRenderer>().material.mainTextureOffset.x);

        Run("wait 2");
        // Two seconds later the floor is hidden and the lava sits at y 0.05 and z 0; the Man on
        // the floor dies with the over clip and the bubbles, and play stops.
        Assert.False(Game.plane.gameObject.activeSelf);
        Assert.Equal(0.05f, Game.lava.position.y, 4);
        Assert.Equal(0f, Game.lava.position.z, 4);
        Assert.Equal("over", AudioManager.Instance.sound.clip.name);
        Assert.True(Game.bubbleEffect.isPlaying);
        Assert.Equal(GameState.State.Empty, GameState.state);
    }

    [Fact]
    public void APushedManDiesAndTheOverPanelShowsScoreAndTheBestThatNeverFalls()
    {
        // BEST is seeded at 99 to show that a run scoring 2 never lowers it.
        PlayerPrefs.SetInt("BEST", 99);
        _startRun();
        var rest = Game.Eye.position;
        Run("wait 2.5");
        // Without a tap the Man is carried past z -1, which is the push that kills him.
        Assert.True(Man.position.z >= -1);
        Assert.Equal(("death", "paused"), (AudioManager.Instance.sound.clip.name, AudioManager.Instance.BGM.playState));
        Assert.Equal((2, 99), (PlayerPrefs.GetInt("SCORE", 0), PlayerPrefs.GetInt("BEST", 0)));
        Assert.False(Find("Canvas/ScorePanel").gameObject.activeSelf);
        Assert.False(Find("Canvas/OverPanel").gameObject.activeSelf);
        // The Eye moves away from its rest position during the death and is back there a second
        // later, when the over panel shows.
        Assert.NotEqual((rest.x, rest.y, rest.z), (Game.Eye.position.x, Game.Eye.position.y, Game.Eye.position.z));

        Run("wait 1");
        Assert.Equal((rest.x, rest.y, rest.z), (Game.Eye.position.x, Game.Eye.position.y, Game.Eye.position.z));
        Assert.Equal(1, Scale("Canvas/OverPanel"), 3);
        Assert.Equal("2", TextAt("Canvas/OverPanel/ScoreNum"));
        Assert.Equal("99", TextAt("Canvas/OverPanel/BestNum"));
    }
}
