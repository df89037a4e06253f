/*
 * Controls the player figure. It keeps the figure on a fixed Z line by pushing it back and
 * clamping it. It detects being carried forward or falling, and moves the shared state to Pause or
 * Over. It applies the jump force when GameManager asks for it. Landing on a cube with a new name
 * raises GameManager.index. From index 4, any collision recycles a cube, and at index 4 the floor
 * turns to lava. A stored RETRY flag makes Start place the figure lower and start play at once.
 * resetMan shifts the whole track back for a revive.
 */
using UnityEngine;
using DG.Tweening;

public class ManController : MonoBehaviour
{
    public static ManController Instance;

    public Transform wholeCube;

    /// <summary>
    /// Name of the last cube touched; landing on the same cube again does not score.
    /// </summary>
    private string _lastName;

    /// <summary>
    /// The animation is enabled once, on the first frame in Play.
    /// </summary>
    private bool _loopOnce;
    /// <summary>
    /// Fixed Z line for the figure, equal to GameManager's first slot at -1.8.
    /// </summary>
    private float _zpos;
    private Transform _currentCube;
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        _lastName = string.Empty;
        _loopOnce = true;
        _zpos = -1.8f;

        if (PlayerPrefs.GetInt("RETRY", 0) == 1)
        {
            transform.position = new Vector3(0, 0.185f, _zpos);

            MainPanelController.Instance.onStartBtnClick();
            PlayerPrefs.SetInt("RETRY", 0);
        }
        else
        {
            transform.position = new Vector3(0, 0.5f, _zpos);
        }
    }

    /// <summary>
    /// 每帧检测
    /// </summary>
    void Update()
    {
        if (GameState.state == GameState.State.Play)
        {
            // Death is being carried to Z -1 or dropping below Y -0.5; below index 6 no revive is
            // offered.
            if (transform.position.z >= -1 || transform.position.y <= -0.5f)
            {
                if (GameManager.Instance.index >= 6)
                {
                    AudioManager.Instance.deathSoundPlay();
                    GameState.state = GameState.State.Pause;
                }
                else
                {
                    GameState.state = GameState.State.Over;
                    AudioManager.Instance.deathSoundPlay();
                }
            }

        }

        if (GameState.state == GameState.State.Play && _loopOnce)
        {
            transform.GetComponent<Animation>().enabled = true;
            _loopOnce = false;
        }
        // A small -Z force pulls the figure back toward its line while playing, and the clamp
        // below stops it passing the line.
        if (transform.position.z > _zpos)
        {
            if (GameState.state == GameState.State.Play)
            {
                gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0, 0, -1));
            }
        }
        if (transform.position.z < _zpos)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, _zpos);
        }

        // Deactivating after a deep fall stops Update; resetMan turns it back on.
        if (transform.position.y <= -1)
        {
            gameObject.SetActive(false);
        }
    }
    #region move

    /// <summary>
    /// 小人运动
    /// </summary>
    public void doJump()
    {
        gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0, 100, 0));
        // Every fifth score, including 0, the jump also spins the figure 450 degrees around Y over
        // half a second.
        if (GameManager.Instance.index % 5 == 0)
        {
            transform.DORotate(new Vector3(0, 450, 0), 0.5f, RotateMode.LocalAxisAdd);
        }
    }

    #endregion

    #region trigger

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Cube"))
        {
            AudioManager.Instance.cubeSoundPlay();
            GameManager.Instance.enableJump(true);
            _currentCube = other.transform;
            // CompareTo returns 0 only for identical names, so cubes need distinct names to score.
            if (other.gameObject.name.CompareTo(_lastName) != 0)
            {
                GameManager.Instance.index++;

            }
            _lastName = other.gameObject.name;
        }
        if (other.gameObject.CompareTag("Plane"))
        {
            AudioManager.Instance.landSoundPlay();

            GameManager.Instance.enableJump(true);
        }
        // Runs on any collision, plane included, so each contact from index 4 on recycles slot
        // index-4.
        if (GameManager.Instance.index >= 4)
        {
            GameManager.Instance.distance = 0;
            GameManager.Instance.cubeReset(GameManager.Instance.index);
        }
        if (GameManager.Instance.index == 4)//第5个的时候将地面变成amina
        {
            GameManager.Instance.floorIsLava(true);

        }
    }

    private void OnCollisionExit(Collision other)
    {
        

        // Leaving any contact blocks jumping until the next landing.
        GameManager.Instance.enableJump(false);
    }


    #endregion

    #region revive

    public void resetMan()
    {
        // If the last cube is at Z -1.0, the offset is 0.8, and the whole track moves back 0.8 so
        // that cube sits on the figure's line.
        float offset = _currentCube.position.z - _zpos;
        wholeCube.transform.position = new Vector3(wholeCube.transform.position.x, wholeCube.transform.position.y, wholeCube.transform.position.z - offset);
        gameObject.SetActive(true);
        transform.position = new Vector3(0, 0.5f, _zpos);
    }

    #endregion
}
