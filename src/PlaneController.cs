/*
 * Ends or pauses the round when the object named Man enters the floor's trigger, and plays the
 * bubble effect. At index 6 or more, Pause leads to a revive offer; below that, the round goes
 * straight to Over.
 */
using UnityEngine;
public class PlaneController : MonoBehaviour
{
    public static PlaneController Instance;
    private void Awake()
    {
        Instance = this;
    }
    void OnTriggerEnter(Collider other)
    {

        if (other.name.CompareTo("Man") == 0)
        {
            GameManager.Instance.playParticle(true);
            if (GameManager.Instance.index >= 6)
            {
                GameState.state = GameState.State.Pause;
                AudioManager.Instance.overSoundPlay();
            }
            else
            {
                GameState.state = GameState.State.Over;
                AudioManager.Instance.overSoundPlay();
            }
        }
    }

}
