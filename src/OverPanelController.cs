/*
 * Shows the stored last and best scores when enabled, and reloads the game scene for both retry
 * and main menu. The two paths differ only in the RETRY flag, which ManController.Start reads
 * after the reload. Escape acts as the menu button.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverPanelController : MonoBehaviour
{
   public static OverPanelController Instance;

    public Text _scoreNum;
    public Text _bestNum;

    private void Awake()
    {
        Instance = this;
        _scoreNum = transform.Find("ScoreNum").GetComponent<Text>();
        _bestNum = transform.Find("BestNum").GetComponent<Text>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            onMainMenuBtnClk();
            
        }
    }

    private void OnEnable()
    {
        _bestNum.text = PlayerPrefs.GetInt("BEST", 0).ToString();
        _scoreNum.text = PlayerPrefs.GetInt("SCORE", 0).ToString();
    }

   

    /// <summary>
    /// 再次开始
    /// </summary>
    public void onRetryBtnClick()
    {
        System.GC.Collect();
        PlayerPrefs.SetInt("RETRY", 1);
        AudioManager.Instance.btnClkSoundPlay();
        // The coroutine runs on this component, so the panel must stay active through the
        // 0.2-second delay for the load to happen.
        StartCoroutine( UIManager.Instance.DelayLoadScene(0.2f, "Scene_Test"));
        
    }

    /// <summary>
    /// 返回主菜单界面
    /// </summary>
    public void onMainMenuBtnClk()
    {
        System.GC.Collect();
        PlayerPrefs.SetInt("RETRY", 0);
        AudioManager.Instance.btnClkSoundPlay();
        StartCoroutine(UIManager.Instance.DelayLoadScene(0.2f, "Scene_Test"));
    }

}
