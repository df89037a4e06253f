/*
 * Drives the game's UI panels. Start shows only the main panel, and the show/hide methods switch
 * the main, game-over, score, revive and quit panels, with DOTween scale tweens for pop-in and
 * pop-out. Awake sets a static Instance so other code can call these methods. Hiding the revive
 * panel leads into the game-over panel, which adds up play time in PlayerPrefs and shows an
 * interstitial once the total reaches 50 seconds.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so callers must wait until after that; a later instance overwrites it.
    /// </summary>
    public static UIManager Instance;

    public Transform mainPanel;

    public Transform overPanel;

    public Transform scorePanel;

    public Transform revivePanel;

    public Transform quitPanel;

    public Boolean isQuitShow = false;

    public float timeDuration;

    // Use this for initialization
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        mainPanel.gameObject.SetActive(true);
        overPanel.gameObject.SetActive(false);
        scorePanel.gameObject.SetActive(false);
        revivePanel.gameObject.SetActive(false);
        quitPanel.gameObject.SetActive(false);
        isQuitShow = false;
        Advertisement.Instance.ShowAdmobBar();
    }

    public void hideMainPanel()
    {
        mainPanel.gameObject.SetActive(false);
    }

    public void showOverPanel()
    {
        Advertisement.Instance.ShowAdmobBar();
        overPanel.gameObject.SetActive(true);
        overPanel.DOScale(1, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            // Stored seconds plus time since this scene loaded. For example, 30 stored plus 25 now
            // gives 55, which shows the ad and resets the store to 0. By contrast, 20 plus 25
            // gives 45, which is saved for the next game over.
            timeDuration = PlayerPrefs.GetFloat("DURATION", 0f) + Time.timeSinceLevelLoad;
            if (timeDuration >= 50)
            {
                Advertisement.Instance.ShowInterstitial();
                PlayerPrefs.SetFloat("DURATION",0f);
            }
            else PlayerPrefs.SetFloat("DURATION", timeDuration);
        });
    }

    public void showScorePanel()
    {
        scorePanel.gameObject.SetActive(true);
    }

    public void hideScorePanel()
    {
        scorePanel.gameObject.SetActive(false);
    }

    public void showRevivePanel()
    {
        revivePanel.gameObject.SetActive(true);
        revivePanel.Find("ReviveBG").DOScale(1, 0.3f).SetEase(Ease.OutBack);
        Advertisement.Instance.ShowAdmobBar();
    }

    public void hideRevivePanel()
    {
        // The panel is deactivated and the game-over panel shown only after the 0.3 s shrink
        // finishes.
        revivePanel.Find("ReviveBG").DOScale(0, 0.3f).OnComplete(() =>
        {
            revivePanel.gameObject.SetActive(false);

            Instance.showOverPanel();
        });
        Advertisement.Instance.HideAdmobBar();
    }

    //The sequence of the quit game panel.
    public void showQuitPanel()
    {
        // Scaling to zero hides the main panel behind the quit dialog; hideQuitPanel restores it
        // after its tween.
        mainPanel.localScale = new Vector3(0, 0, 0);
        quitPanel.gameObject.SetActive(true);
        isQuitShow = true;
        quitPanel.Find("QuitBG").DOScale(1, 0.3f).SetEase(Ease.OutBack);
    }

    public void hideQuitPanel()
    {
        isQuitShow = false;
        quitPanel.Find("QuitBG").DOScale(0, 0.3f).OnComplete(() =>
        {
            quitPanel.gameObject.SetActive(false);
            mainPanel.localScale = new Vector3(1, 1, 1);
        });
    }

    #region implement scene manage

    public IEnumerator DelayLoadScene(float delay, string sceneName)
    {
        // Must be started with StartCoroutine; the wait runs on scaled time.
        yield return new WaitForSeconds(delay);

        // LoadSceneMode == Single, so will be remove current loaded scene
        SceneManager.LoadSceneAsync(sceneName);
    }

    #endregion
}
