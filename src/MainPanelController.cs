/*
 * Drives the main menu. Each time it is enabled, it shows the stored last and best scores. For the
 * music and sound button pairs, it shows the button that matches the saved mute flag and hides the
 * other by scaling it to zero. Each toggle writes its flag to PlayerPrefs, applies it through
 * AudioManager and tweens the two scales to swap the pair. Escape toggles the quit panel. Start
 * calls HideAdmobBar, sets the state to Play and swaps the menu for the score panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MainPanelController : MonoBehaviour
{
    public static MainPanelController Instance;
    private Text _scoreNum;
    private Text _bestNum;
    private Transform _soundOnBtn;
    private Transform _soundOffBtn;
    private Transform _musicOnBtn;
    private Transform _musicOffBtn;
    /// <summary>
    /// Child lookups by path run once; renaming those children in the scene would break the panel.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        _scoreNum = transform.Find("ScoreNum").GetComponent<Text>();
        _bestNum = transform.Find("BestNum").GetComponent<Text>();
        //get 
        _soundOffBtn = transform.Find("SoundBtn/SoundOffBtn");
        _soundOnBtn = transform.Find("SoundBtn/SoundOnBtn");
        _musicOffBtn = transform.Find("MusicBtn/MusicOffBtn");
        _musicOnBtn = transform.Find("MusicBtn/MusicOnBtn");
    }

    private void OnEnable()
    {
        _bestNum.text = PlayerPrefs.GetInt("BEST", 0).ToString();
        _scoreNum.text = PlayerPrefs.GetInt("SCORE", 0).ToString();
        //set para
        if (PlayerPrefs.GetInt("BGM", 0) == 1)
        {
            _musicOffBtn.localScale = new Vector3(1, 1, 1);
            _musicOnBtn.localScale = new Vector3(0, 0, 0);

        }
        else
        {
            _musicOffBtn.localScale = new Vector3(0, 0, 0);
            _musicOnBtn.localScale = new Vector3(1, 1, 1);

        }
        if (PlayerPrefs.GetInt("SUD", 0) == 1)
        {
            _soundOffBtn.localScale = new Vector3(1, 1, 1);
            _soundOnBtn.localScale = new Vector3(0, 0, 0);

        }
        else
        {
            _soundOffBtn.localScale = new Vector3(0, 0, 0);
            _soundOnBtn.localScale = new Vector3(1, 1, 1);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AudioManager.Instance.btnClkSoundPlay();
            if (UIManager.Instance.isQuitShow)
            {
                UIManager.Instance.hideQuitPanel();
            }
            else
            {
                UIManager.Instance.showQuitPanel();

            }
        }




    }


    /// <summary>
    /// ManController.Start also calls this on a retry, so a retried round skips the menu.
    /// </summary>
    public void onStartBtnClick()
    {
        AudioManager.Instance.btnClkSoundPlay();
        Advertisement.Instance.HideAdmobBar();

        GameState.state = GameState.State.Play;
        UIManager.Instance.hideMainPanel();
        UIManager.Instance.showScorePanel();
    }

    public void onSoundOnBtnClick()
    {
        // Clicking On mutes effects, so unlike the other toggles this one plays no click.
        PlayerPrefs.SetInt("SUD", 1);
        AudioManager.Instance.soundMute(1);
        _soundOnBtn.DOScale(0, 0.1f);
        _soundOffBtn.DOScale(1, 0.2f);

    }
    public void onSoundOffBtnClick()
    {
        PlayerPrefs.SetInt("SUD", 0);
        AudioManager.Instance.btnClkSoundPlay();
        AudioManager.Instance.soundMute(0);
        _soundOnBtn.DOScale(1, 0.2f);
        _soundOffBtn.DOScale(0, 0.1f);
    }

    public void onMscOnBtnClk()
    {
        PlayerPrefs.SetInt("BGM", 1);
        AudioManager.Instance.musicMute(1);
        // The click still plays because effects use a source separate from BGM.
        AudioManager.Instance.btnClkSoundPlay();
        _musicOnBtn.DOScale(0, 0.2f);
        _musicOffBtn.DOScale(1, 0.2f);
    }

    public void onMscOffBtnClk()
    {
        PlayerPrefs.SetInt("BGM", 0);

        AudioManager.Instance.musicMute(0);
        AudioManager.Instance.btnClkSoundPlay();
        _musicOnBtn.DOScale(1, 0.2f);
        _musicOffBtn.DOScale(0, 0.2f);
    }


}
