/*
 * Runs the revive offer. Half a second after start, a five-second countdown drains the ring image;
 * reaching zero or pressing close ends the round. The continue button requests a rewarded video.
 * When GetReward fires, GetRevive shrinks the panel, revives the figure through
 * GameManager.ctnGame and starts the score panel countdown that resumes play.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RevivePanelController : MonoBehaviour
{
    public static RevivePanelController Instance;
    private Transform _timeRound;
    private Text _timeNum;
    private float _fillAmount;
    private bool _countStart;
    private void Awake()
    {
        Instance = this;
        _timeRound = transform.Find("ReviveBG/TimeRound");
        _timeNum = transform.Find("ReviveBG/TimeNum").GetComponent<Text>();

    }

    private void OnEnable()
    {
        // Subscribed while shown and unsubscribed in OnDisable, since Advertisement outlives scene
        // reloads and would otherwise call a destroyed panel.
        Advertisement.Instance.GetReward += GetRevive;
    }

    private void Start()
    {
        _countStart = false;
        // The count starts from the ring's initial fill, so a full ring gives the whole five
        // seconds.
        _fillAmount = _timeRound.GetComponent<Image>().fillAmount;
        Invoke("_startCount", 0.5f);

    }

    private void Update()
    {
        if (_countStart)
        {
            // Losing 0.2 per second empties a full ring in five seconds; a fill of 0.42 shows
            // ceil(2.1) = 3.
            _fillAmount -= Time.deltaTime * 0.2f;
            _fillAmount = Mathf.Clamp01(_fillAmount);

            _timeNum.text = Mathf.CeilToInt(_fillAmount * 5).ToString();
            _timeRound.GetComponent<Image>().fillAmount = _fillAmount;
            // Clamp01 makes the exact zero test reachable.
            if (_fillAmount == 0)
            {
                AudioManager.Instance.deathSoundPlay();
                UIManager.Instance.hideRevivePanel();
                UIManager.Instance.hideScorePanel();
                _countStart = false;
            }
        }
    }

    private void _startCount()
    {
        _countStart = true;
    }

    public void onXBtnClick()
    {
        AudioManager.Instance.btnClkSoundPlay();
        AudioManager.Instance.deathSoundPlay();
        UIManager.Instance.hideRevivePanel();
        UIManager.Instance.hideScorePanel();

    }

    public void onCtnBtnClk()
    {
        Advertisement.Instance.ShowRewardedVideo();
        AudioManager.Instance.btnClkSoundPlay();

    }


    public void GetRevive(string message)
    {
        AudioManager.Instance.countDownSoundPlay();
        transform.Find("ReviveBG").DOScale(0, 0.3f).OnComplete(() =>
        {
            GameManager.Instance.ctnGame();
            gameObject.SetActive(false);
            ScorePanelController.Instance.showCountDown();

        });

    }

    private void OnDisable()
    {
        Advertisement.Instance.GetReward -= GetRevive;

    }

}
