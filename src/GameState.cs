/*
 * One static state value that the controllers read and set to coordinate a round.
 */
using UnityEngine;

public class GameState
{
    public enum State
    {
        Empty = 0,
        Play = 1,
        Pause = 2,
        Over = 3,
    }

    public static State state;
}
