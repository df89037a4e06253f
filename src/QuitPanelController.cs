/*
 * Handles the quit dialog: yes quits the application, and the close button hides the dialog
 * through UIManager and plays a click.
 */
using UnityEngine;
using UnityEngine.UI;
public class QuitPanelController : MonoBehaviour
{

    public static QuitPanelController Instance;

    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
      
    }

    private void Update()
    {
      

    }

    public void onYesBtnClk()
    {
        Application.Quit();
    }

    public void onXBtnClk()
    {
        UIManager.Instance.hideQuitPanel();
        AudioManager.Instance.btnClkSoundPlay();
    }


}
