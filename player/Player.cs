// The start: does the Unity player's part. It builds the scene "Scene_Test" and plays it from typed commands,
// one a line, until the end of input or Application.Quit.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Printed at launch and for any line that matches no command, an empty line or a click without
    /// a path included.
    /// </summary>
    private const string Usage = "commands: tap | esc | click PATH | wait SECONDS | look";

    public static void Main()
    {
        Launch();
        string line;
        // Engine.quit is checked before each read, so a quit during a command's frames ends the
        // loop at once.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Launch()
    {
        Console.WriteLine("Scene_Test: " + Usage);
        Engine.quit = false;
        // Load looks the builder up by name; it stays registered, so a later LoadSceneAsync of
        // this name rebuilds the scene.
        Engine.scenes["Scene_Test"] = SceneTest.Build;
        Engine.Load("Scene_Test");
        // This frame calls Start on the woken scripts before the first command.
        Engine.Frame();
    }

    public static void Run(string line)
    {
        var words = line.Trim().Split(' ', 2);
        switch (words[0])
        {
            case "tap":
                // Frame clears the flag at its end, so only that one frame sees the tap.
                Engine.tap = true;
                Engine.Frame();
                break;
            case "esc":
                Engine.esc = true;
                Engine.Frame();
                break;
            case "click" when words.Length == 2:
                _click(words[1]);
                break;
            // The frame count is rounded: wait 1.5 runs 75 frames of 0.02 s; a negative time runs
            // none; a non-number prints the usage.
            case "wait" when words.Length == 2 && float.TryParse(words[1], CultureInfo.InvariantCulture, out var seconds):
                for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Engine.quit; i++)
                {
                    Engine.Frame();
                }
                break;
            case "look":
                _look();
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    /// <summary>
    /// Finds an object by its scene path, such as "Canvas/MainPanel/StartBtn", inactive ones too.
    /// </summary>
    public static Transform Find(string path)
    {
        var parts = path.Split('/', 2);
        // Inactive objects are in Engine.objects too; among roots sharing a name the first made
        // wins.
        var root = Engine.objects.FirstOrDefault(o => o.transform.parent == null && o.name == parts[0])?.transform;
        return parts.Length == 1 ? root : root?.Find(parts[1]);
    }

    private static void _click(string path)
    {
        var button = Find(path)?.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("no button at " + path);
        }
        else if (!_touchable(button.transform))
        {
            Console.WriteLine(path + " is hidden and can't be touched");
        }
        else
        {
            // No frame follows the handler, so its tweens and timers advance only with a later
            // tap, esc or wait.
            button.onClick();
        }
    }

    /// <summary>
    /// Touchable means active in the hierarchy with no zero x scale on itself or any ancestor;
    /// OverPanel, for one, starts at scale zero, hiding its buttons.
    /// </summary>
    private static bool _touchable(Transform transform) => transform.gameObject.activeInHierarchy && _scaled(transform);

    private static bool _scaled(Transform transform) => transform == null || (transform.localScale.x != 0 && _scaled(transform.parent));

    /// <summary>
    /// Builds the same path Find takes, so each bracketed button that look prints can be passed to
    /// click.
    /// </summary>
    private static string _path(Transform transform) => transform.parent == null ? transform.name : _path(transform.parent) + "/" + transform.name;

    private static void _look()
    {
        var game = GameManager.Instance;
        var man = ManController.Instance.transform;
        var audio = AudioManager.Instance;
        Console.WriteLine($"state {GameState.state}, score {game.index}");
        Console.WriteLine($"Man at {man.position}, {(man.gameObject.activeSelf ? "active" : "inactive")}");
        Console.WriteLine($"sky {RenderSettings.skybox.name}; plane {_shown(game.plane)} ({game.plane.GetComponent<MeshRenderer>().material.mainTexture.name}); lava {_shown(game.lava)}");
        foreach (var (label, source) in new[] { ("sound", audio.sound), ("BGM", audio.BGM), ("lavaCome", audio.lavaCome), ("countDown", audio.countDown) })
        {
            Console.WriteLine($"{label}: {source.clip?.name ?? "-"} {source.playState}{(source.mute ? ", muted" : "")}");
        }
        // Text shows even under a zero-scaled panel; a button is listed only when no zero x scale
        // hides it.
        foreach (var component in Engine.components.Where(c => c.gameObject.activeInHierarchy))
        {
            if (component is Text text)
            {
                Console.WriteLine($"{_path(text.transform)}: {text.text}");
            }
            if (component is Button && _scaled(component.transform))
            {
                Console.WriteLine($"[{_path(component.transform)}]");
            }
        }
    }

    private static string _shown(Transform transform) => transform.gameObject.activeSelf ? "shown" : "hidden";
}
