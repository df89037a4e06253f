/*
 * Shows the live score from GameManager.index every frame. After a revive it also runs the
 * countdown. When the countdown runs out, it sets the state back to Play, resumes BGM and calls
 * HideAdmobBar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePanelController : MonoBehaviour
{
    public static ScorePanelController Instance;

    private Text _scoreNum;
    private Text _countDown;
    private float _count;
    private bool _isCount;
    private void Awake()
    {
        Instance = this;
        _scoreNum = transform.Find("ScoreNum").GetComponent<Text>();
        _countDown = transform.Find("CountDownTex").GetComponent<Text>();
    }

    // Use this for initialization
    void Start()
    {
        _scoreNum.text = 0.ToString();
        _countDown.text = 3.ToString();
        _count = 3;
        _isCount = false;
        _countDown.gameObject.SetActive(false);
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    void Update()
    {
        _scoreNum.text = GameManager.Instance.index.ToString();
        if (_isCount)
        {
            _count -= Time.deltaTime;
            // Clamping at 0 lets the <= 0 branch end the count on the frame time runs out.
            _count = Mathf.Clamp(_count, 0, 5);
            // The ceiling shows 3, 2, 1; during the last 0.3 seconds the text reads GO! instead.
            _countDown.text = Mathf.CeilToInt(_count).ToString();
            if (_count <= 0)
            {
                _countDown.gameObject.SetActive(false);
                GameState.state = GameState.State.Play;
                AudioManager.Instance.BGM.Play();
                Advertisement.Instance.HideAdmobBar();
                _isCount = false;
            }
            else if (_count < 0.3f)
            {
                _countDown.text = "GO!";
                _countDown.fontSize = 100;
            }
        }
    }

    public void showCountDown()
    {
        _countDown.gameObject.SetActive(true);
        _isCount = true;
    }
}
