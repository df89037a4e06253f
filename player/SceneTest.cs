// Builds the scene "Scene_Test" as the editor would have saved it: the objects, components, tags, public fields
// and button wiring that the game's code expects. Art and sounds are blank placeholders named for what they show.
using UnityEngine;
using UnityEngine.UI;

public static class SceneTest
{
    /// <summary>
    /// Runs inside Engine.Load with loading set, so AddComponent wakes nothing; Load wakes the
    /// active roots afterwards and the next Frame sends Start in the order components are added
    /// below.
    /// </summary>
    public static void Build()
    {
        // The managers come before the Man, so their Start runs first.
        var game = _add<GameManager>(_object("GameManager"));
        var audio = _add<AudioManager>(_object("AudioManager"));
        var ui = _add<UIManager>(_object("UIManager"));

        game.Eye = _object("Eye", null, 0, 2, 1);
        game.skyMat = new[] { new Material { name = "Sky" }, new Material { name = "LavaSky" } };
        game.planeTex = new[] { new Texture { name = "Grass" }, new Texture { name = "Sand" } };
        RenderSettings.skybox = game.skyMat[0];
        // Sizes for the physics stand-in: the Man, 0.2 high, rests on a cube (top at 0.085) with his centre at
        // y 0.185; the lava, a thin trigger, reaches a Man on the floor but not one on a cube.
        game.plane = _object("Plane", null, 0, -0.05f, -10);
        game.plane.gameObject.tag = "Plane";
        // With centre y -0.05 this puts the plane's top at y 0; depth 40 around z -10 spans z -30
        // to 10.
        _box(game.plane, 20, 0.1f, 40);
        _add<MeshRenderer>(game.plane).material = new Material { name = "PlaneMat" };
        // The lava spans z 0 to 20 and y -0.53 to -0.47 here; moved to centre y 0 it would cover
        // -0.03 to 0.03, meeting a floor Man (0 to 0.2) but not one on a cube (0.085 to 0.285).
        game.lava = _object("Lava", null, 0, -0.5f, 10);
        _add<PlaneController>(game.lava);
        _box(game.lava, 20, 0.06f, 20).isTrigger = true;
        _add<MeshRenderer>(game.lava).material = new Material { name = "LavaMat" };
        // Deactivated while loading, so PlaneController gets no Awake until the lava is set active
        // later.
        game.lava.gameObject.SetActive(false);
        game.bubbleEffect = _add<ParticleSystem>(_object("BubbleEffect"));

        audio.sound = _source("Sound", null);
        audio.BGM = _source("BGM", "bgm");
        audio.BGM.loop = true;
        audio.lavaCome = _source("LavaCome", "lavaCome");
        audio.countDown = _source("CountDown", "countDown");
        // The order of these names fixes each clip's index in soundClip.
        foreach (var clip in new[] { "button", "jump", "cube", "land", "death", "over" })
        {
            audio.soundClip.Add(new AudioClip { name = clip });
        }

        var canvas = _object("Canvas");
        var main = _object("MainPanel", canvas);
        var mainPanel = _add<MainPanelController>(main);
        // Several panels reuse the child name ScoreNum; their paths, such as
        // Canvas/MainPanel/ScoreNum and Canvas/OverPanel/ScoreNum, keep them apart.
        _add<Text>(_object("ScoreNum", main));
        _add<Text>(_object("BestNum", main));
        _button(main, "StartBtn", mainPanel.onStartBtnClick);
        var soundBtn = _object("SoundBtn", main);
        _button(soundBtn, "SoundOnBtn", mainPanel.onSoundOnBtnClick);
        _button(soundBtn, "SoundOffBtn", mainPanel.onSoundOffBtnClick);
        var musicBtn = _object("MusicBtn", main);
        _button(musicBtn, "MusicOnBtn", mainPanel.onMscOnBtnClk);
        _button(musicBtn, "MusicOffBtn", mainPanel.onMscOffBtnClk);

        var over = _object("OverPanel", canvas);
        var overPanel = _add<OverPanelController>(over);
        _add<Text>(_object("ScoreNum", over));
        _add<Text>(_object("BestNum", over));
        _button(over, "RetryBtn", overPanel.onRetryBtnClick);
        _button(over, "MenuBtn", overPanel.onMainMenuBtnClk);
        // Zero scale makes the player treat RetryBtn and MenuBtn as hidden until the panel is
        // scaled up again.
        over.localScale = Vector3.zero;

        var score = _object("ScorePanel", canvas);
        _add<ScorePanelController>(score);
        _add<Text>(_object("ScoreNum", score));
        _add<Text>(_object("CountDownTex", score));

        var revive = _object("RevivePanel", canvas);
        var revivePanel = _add<RevivePanelController>(revive);
        var reviveBG = _object("ReviveBG", revive);
        // Only the inner ReviveBG is scaled to zero, so XBtn and CtnBtn stay hidden while
        // RevivePanel itself keeps scale 1.
        reviveBG.localScale = Vector3.zero;
        _add<Image>(_object("TimeRound", reviveBG));
        _add<Text>(_object("TimeNum", reviveBG));
        _button(reviveBG, "XBtn", revivePanel.onXBtnClick);
        _button(reviveBG, "CtnBtn", revivePanel.onCtnBtnClk);

        var quit = _object("QuitPanel", canvas);
        var quitPanel = _add<QuitPanelController>(quit);
        var quitBG = _object("QuitBG", quit);
        quitBG.localScale = Vector3.zero;
        _button(quitBG, "YesBtn", quitPanel.onYesBtnClk);
        _button(quitBG, "XBtn", quitPanel.onXBtnClk);

        ui.mainPanel = main;
        ui.overPanel = over;
        ui.scorePanel = score;
        ui.revivePanel = revive;
        ui.quitPanel = quit;
        // Only MainPanel stays active; SetActive during loading sends nothing, and Load wakes only
        // active objects, so these panels' controllers get Awake when first shown.
        foreach (var panel in new[] { over, score, revive, quit })
        {
            panel.gameObject.SetActive(false);
        }

        var track = _object("WholeCube");
        // game.cube is filled at indexes 0 to 17, so GameManager's array needs at least 18 slots.
        for (int i = 0; i < 18; i++)
        {
            // Centre y 0.0425 and height 0.085 put each cube's bottom on the plane's top at 0; all
            // start at the same spot.
            var cube = _object("Cube" + i, track, 0, 0.0425f, 0);
            _box(cube, 0.5f, 0.085f, 0.5f);
            cube.gameObject.tag = "Cube";
            _add<CubeController>(cube);
            game.cube[i] = cube.gameObject;
        }

        // As placed, the Man is clear of the cubes (z -0.25 to 0.25), so he falls to the plane and
        // settles at centre y 0.1.
        var man = _object("Man", null, 0, 0.5f, -1.8f);
        _add<ManController>(man).wholeCube = track;
        _add<Rigidbody>(man);
        _add<Animation>(man).enabled = false;
        _box(man, 0.2f, 0.2f, 0.2f);
    }

    /// <summary>
    /// position is set after parent, so x, y and z are world coordinates.
    /// </summary>
    private static Transform _object(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var transform = new GameObject(name).transform;
        transform.parent = parent;
        transform.position = new Vector3(x, y, z);
        return transform;
    }

    private static T _add<T>(Transform transform) where T : Component => transform.gameObject.AddComponent<T>();

    private static BoxCollider _box(Transform transform, float x, float y, float z)
    {
        var box = _add<BoxCollider>(transform);
        box.size = new Vector3(x, y, z);
        return box;
    }

    private static AudioSource _source(string name, string clip)
    {
        var source = _add<AudioSource>(_object(name));
        source.clip = clip == null ? null : new AudioClip { name = clip };
        return source;
    }

    /// <summary>
    /// The click command calls this onClick directly.
    /// </summary>
    private static void _button(Transform parent, string name, Action onClick) => _add<Button>(_object(name, parent)).onClick = onClick;
}
