using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with no saved preferences and reads what the player prints.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter Output = new StringWriter();

    protected GameTest()
    {
        File.Delete("PlayerPrefs.txt");
        Console.SetOut(Output);
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Player.Run(command);
        }
    }

    protected static GameManager Game => GameManager.Instance;

    protected static Transform Man => ManController.Instance.transform;

    protected static Transform Find(string path) => Player.Find(path);

    protected static float Scale(string path) => Find(path).localScale.x;

    protected static string TextAt(string path) => Find(path).GetComponent<UnityEngine.UI.Text>().text;
}
