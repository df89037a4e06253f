/*
 * Runs one round of the jumping game. It shuffles 18 cubes into slots along negative Z and turns a
 * tap into a jump request, which FixedUpdate hands to ManController. It also scrolls the floor
 * texture and moves the shared GameState through pause, revive and game over. ManController raises
 * index on each new cube, calls cubeReset to send the cube far behind to the front, and calls
 * floorIsLava. Best and last scores go into PlayerPrefs for the menu panels, and panel changes go
 * through UIManager calls.
 */
using UnityEngine;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public Transform Eye;

    /// <summary>
    /// Cube objects are reached through result, so cube[result[i]] is the cube in slot i.
    /// </summary>
    public GameObject[] cube = new GameObject[18];
    public Material[] skyMat = new Material[2];
    public Texture[] planeTex = new Texture[2];

    /// <summary>
    /// Z value that setCube gives each slot; slot 0 sits at _startPos, and each later slot is
    /// further toward negative Z.
    /// </summary>
    private float[] _cubePos = new float[18];
    /// <summary>
    /// True while a jump may start; cleared when a jump is queued or contact ends, so one tap gives
    /// at most one jump.
    /// </summary>
    private bool _isJumpFinished;
    private bool _doJump;
    /// <summary>
    /// Allows one revive offer per round; a second Pause goes straight to Over.
    /// </summary>
    private bool _reviveOnce;
    private float _startPos;
    public int[] result;
    public int index;
    private int _best;
    /// <summary>
    /// Extra gap added in cube spacing; every writer shown sets it to 0.
    /// </summary>
    public float distance;
    /// <summary>
    /// One scroll amount is shared by plane and lava, so the lava texture continues from where the
    /// plane stopped.
    /// </summary>
    public float offsetY;
    public Transform plane;
    public Transform lava;
    public ParticleSystem bubbleEffect;


    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        GameState.state = GameState.State.Empty;
        _isJumpFinished = true;
        _reviveOnce = true;
        _startPos = -1.8f;
        index = 0;
        distance = 0;
        offsetY = 0;
        _rollPlaneMat();

        getDiffRandomNums(18, 18);
        setCube(2);
        doCameraInit();
        playParticle(false);
    }
    #region update 
    private void Update()
    {

        switch (GameState.state)
        {
            case GameState.State.Play:
                // From index 5 the lava texture scrolls instead of the plane's, at a quarter of
                // the plane's rate.
                if (index >= 5)
                {
                    lavaMoveY(0.2f);
                }
                else
                {
                    planeMoveY(0.8f);
                }

                // Input is read here, but the force is applied in FixedUpdate with the physics
                // step, through _doJump.
                if (Input.GetMouseButtonDown(0) && _isJumpFinished)
                {
                    _isJumpFinished = false;
                    _doJump = true;
                }
                break;
            case GameState.State.Pause:
                AudioManager.Instance.BGM.Pause();
                // First death: save the score and offer a revive; setting Empty makes this branch
                // run only once.
                if (_reviveOnce)
                {
                    saveBest();
                    UIManager.Instance.showRevivePanel();
                    GameState.state = GameState.State.Empty;
                    _reviveOnce = false;
                }
                else
                {
                    GameState.state = GameState.State.Over;
                }
                break;
            case GameState.State.Over:
                // Over lasts one frame: the shake is scheduled and the state goes to Empty, and
                // doCameraShake calls showOverPanel when the shake tween ends.
                Invoke("doCameraShake", 0.2f);
                AudioManager.Instance.BGM.Pause();
                saveBest();
                UIManager.Instance.hideScorePanel();
                GameState.state = GameState.State.Empty;
                break;
        }

    }

    private void FixedUpdate()
    {
        if (_doJump)
        {
            AudioManager.Instance.jumpSoundPlay();
            ManController.Instance.doJump();
            _doJump = false;
        }
    }

    #endregion

    /// <summary>
    /// 是否判断在cube上开启起跳
    /// </summary>
    /// <param name="isJump"></param>
    public void enableJump(bool isJump)
    {
        if (isJump)
        {
            _isJumpFinished = true;
        }
        else
        {
            _isJumpFinished = false;
        }
    }

    #region camera
    /// <summary>
    /// 摄像头抖动
    /// </summary>
    public void doCameraShake()
    {
        Eye.DOShakePosition(0.4f, 0.1f, 20, 100, false).OnComplete(() =>
        {
            UIManager.Instance.showOverPanel();
        });
    }

    public void doCameraInit()
    {
        Eye.DOMoveY(0.828f, 0.5f, false);
    }
    #endregion

    #region cube

    /// <summary>
    /// Slots 1 to 3 sit 1.5 apart (-3.3, -4.8, -6.3 from -1.8); later gaps are 0.8 to 0.9 plus 0.01
    /// per slot, so slot 4 lands 0.84 to 0.94 beyond slot 3. Each cube gets X 0, keeps its own Y
    /// and takes its slot's Z.
    /// </summary>
    public void setCube(int index)
    {
        for (int i = 0; i < 18; i++)
        {
            if (i == 0)
            {
                _cubePos[i] = _startPos;//第一个cube在初始位置上
            }
            else if (i < 4)
            {
                _cubePos[i] = _cubePos[i - 1] - 1.5f;//第二个cube在第一个上偏移1.5f
            }
            else
            {
                distance = 0;
                _cubePos[i] = _cubePos[i - 1] - Random.Range(0.8f + i * 0.01f + distance, 0.9f + i * 0.01f + distance);
            }
            cube[result[i]].transform.position = new Vector3(0, cube[result[i]].transform.position.y, _cubePos[i]);
        }
    }

    public void cubeReset(int n)
    {
        // Moves slot (n-4) to 1 unit beyond slot (n+13) mod 18, which is the slot moved on the
        // previous call and so the furthest ahead. For example, n = 4 puts slot 0 past slot 17,
        // and n = 5 puts slot 1 past slot 0.
        cube[result[(n - 4) % 18]].transform.position = new Vector3(0, cube[result[(n - 4) % 18]].transform.position.y, cube[result[(n + 13) % 18]].transform.position.z - (1 + distance));//重置的是当前n-4的cube的位置
    }

    /// <summary>
    /// 获取不重复的18个随机数
    /// </summary>
    /// <param name="total"></param>
    /// <param name="n"></param>
    public void getDiffRandomNums(int total, int n)
    {
        // Partial Fisher–Yates shuffle: each pick replaces the chosen value with the last live one
        // and shrinks the range, so result gets n distinct values from 0 to total-1, and n must
        // not exceed total.
        int[] ary = new int[total];
        result = new int[n];
        for (int i = 0; i < total; i++)
        {
            ary[i] = i;

        }
        int count = total - 1;
        for (int j = 0; j < n; j++)
        {
            // Random.Range with int arguments excludes the upper bound, hence count + 1.
            int random = Random.Range(0, count + 1);
            result[j] = ary[random];
            ary[random] = ary[count];

            count--;
        }

    }
    #endregion

    #region score
    /// <summary>
    /// 保存最好成绩
    /// </summary>
    public void saveBest()
    {
        int best = PlayerPrefs.GetInt("BEST", 0);
        // BEST only grows, while SCORE records this round's index even when it is lower.
        _best = (best > index ? best : index);
        PlayerPrefs.SetInt("BEST", _best);
        PlayerPrefs.SetInt("SCORE", index);
    }
    #endregion


    #region floor
    public void floorIsLava(bool islava)
    {
        if (islava)
        {
            AudioManager.Instance.lavaComeSoundPlay();
            lava.gameObject.SetActive(true);
            // The lava slides in over 2 seconds, and the plane is hidden only when the slide ends.
            lava.DOMoveZ(0, 2, false).OnComplete(() =>
            {
                plane.gameObject.SetActive(false);

            });
            lava.DOMoveY(0.05f, 2, false);
            RenderSettings.skybox = skyMat[1];
        }
        else
        {
            RenderSettings.skybox = skyMat[0];
            plane.gameObject.SetActive(true);
            lava.gameObject.SetActive(false);
        }
    }

    #endregion
    #region 粒子
    public void playParticle(bool isPlay)
    {
        if (isPlay)
        {
            bubbleEffect.gameObject.SetActive(true);
            bubbleEffect.transform.localScale = new Vector3(1, 1, 1);
            bubbleEffect.Play();
            // The bubbles play while the effect shrinks along Z for 3 seconds, then the object is
            // hidden.
            bubbleEffect.transform.DOScaleZ(0.5f, 3).OnComplete(() =>
            {
                bubbleEffect.gameObject.SetActive(false);
            });
        }
        else
        {
            bubbleEffect.Stop();
            bubbleEffect.gameObject.SetActive(false);
        }

    }
    #endregion
    private void _rollPlaneMat()
    {

        if (Random.Range(0f, 1f) < 0.5f)
        {
            plane.GetComponent<MeshRenderer>().material.mainTexture = planeTex[0];
        }
        else
        {
            plane.GetComponent<MeshRenderer>().material.mainTexture = planeTex[1];
        }
    }
    #region revive func

    public void ctnGame()
    {
        playParticle(false);
        // Revive step: the shared state stays unchanged here; ScorePanelController sets Play when
        // its countdown ends.
        ManController.Instance.resetMan();
    }
    #endregion
    #region floor move

    public void planeMoveY(float speed)
    {
        // Scaled by frame time, so speed is in texture units per second.
        offsetY += Time.deltaTime * speed;
        plane.GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(0, offsetY);
    }

    public void lavaMoveY(float vel)
    {
        offsetY += Time.deltaTime * vel;
        lava.GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(0.5f, offsetY);
    }



    #endregion
}
