/*
 * Wraps calls from the game to methods on the Android activity, through one persistent component.
 * The Instance property builds that component on first use, puts it on a new GameObject, reads the
 * current Unity activity through the Java UnityPlayer class and calls HideRectAdmob right away.
 * Each Show/Hide method logs a line and then invokes a named Java method on the stored activity
 * object. UpdateReward is a public entry point that passes its string to every handler attached to
 * GetReward.
 */
using UnityEngine;


public class Advertisement : MonoBehaviour
{

    /// <summary>
    /// Used only to read the static currentActivity field; CreateAdmob sets it.
    /// </summary>
    public AndroidJavaClass jc;
    public AndroidJavaObject currentActivity;

    public delegate void rewardDelegate(string message);
    public rewardDelegate GetReward;
    private static Advertisement advertisement;
    Advertisement()
    {
    }
    static readonly object syncObject = new object();
    public static Advertisement Instance
    {

        get
        {
            // Double-checked lock: the outer test skips locking once the instance exists, and the
            // inner test keeps two callers from both building it.
            if (advertisement == null)
            {
                lock (syncObject)
                {
                    if (advertisement == null)
                    {
                        GameObject obj = new GameObject("Advertisement");
                        advertisement = obj.AddComponent<Advertisement>();
                        advertisement.CreateAdmob();
                        advertisement.HideRectAdmob();
                        // The object survives scene reloads, so the singleton and its activity
                        // reference are built once per run.
                        DontDestroyOnLoad(obj);
                    }
                }
            }
            return advertisement;
        }
    }


    public void CreateAdmob()
    {
        print("UNITY--------CreatAd");
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

    }
    public void ShowInterstitial()
    {
        print("UNITY--------显示插页广告");
        // Every call on currentActivity needs CreateAdmob to have run first; Instance does that
        // before it returns a new component.
        currentActivity.Call("interShowInterstitial");
    }
    public void ShowRewardedVideo()
    {
        print("UNITY--------显示视频广告");
        currentActivity.Call("interShowRewardedVideo");
    }
    public void UpdateReward(string message)
    {
        print("UNITY--------GetReward");
        // With no handler attached, the message is dropped.
        if (GetReward != null)
        {


            GetReward(message);

        }


    }
    
    public void ShowAdmobBar()
    {
        print("UNITY--------显示条形广告");
        currentActivity.Call("internalShowAdmob");
    }
    public void HideAdmobBar()
    {
        print("UNITY--------隐藏条形广告");
        currentActivity.Call("internalHideAdmob");
    }

    public void ShowRectAdmob()
    {
        print("UNITY--------显示退出界面方形广告");
        currentActivity.Call("internalShowAdmobRect");
    }
    public void HideRectAdmob()
    {
        print("UNITY--------隐藏退出界面方形广告");
        currentActivity.Call("internalHideAdmobRect");
    }
    public void ShowAppRate()
    {
        print("UNITY--------显示评价");
        currentActivity.Call("internalShowApp");
    }

    public void ModelEvent(int index)
    {

        // The index is passed to the Java method as its single int argument.
        currentActivity.Call("internalflurrylogeventClickItem", index);


    }
}
