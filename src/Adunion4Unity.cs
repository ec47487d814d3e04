/*
 * Bridges the game to two Android Java classes, one for ads and one for payments, whose names are
 * read at runtime. Load must be called first: it reads 0.dat from streaming assets and splits it
 * into the two class names. Init then resolves those classes and the current activity, initialises
 * both classes, and creates the two named callback GameObjects. Most ad calls are skipped once the
 * AD_Free preference exists, which AdPayCallback writes after a successful payment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class Adunion4Unity : MonoBehaviour
{

    //1) 在assets/ 下的txt 二进制文件中存放的是包名

    private static Adunion4Unity mInstance;//单例
    private AndroidJavaClass mAndroidAdClass;
    private AndroidJavaClass mAndroidPayClass;
    private AndroidJavaObject mAndroidGameObj;
    private AndroidJavaObject mActivity;

    //包名
    private string AndroidAdClassName;
    private readonly string UnityPlayerName;
    private string AndroidPayClassName;

    private bool isShowVideoIcon;

    /// <summary>
    /// Lazily creates a persistent GameObject carrying this component on first access; it does not
    /// run Load or Init, so native calls need Load to have finished.
    /// </summary>
    public static Adunion4Unity Instance
    {
        get
        {
            if (mInstance == null)
            {
                var go = new GameObject("Adunion4Unity");
                DontDestroyOnLoad(go);
                mInstance = go.AddComponent<Adunion4Unity>();
            }
            return mInstance;
        }
    }
    public Adunion4Unity()
    {
        UnityPlayerName = "com.unity3d.player.UnityPlayer";
    }

    /// <summary>
    /// Each Java reference is created only if still null. The ad class then receives the activity
    /// through init, and the pay class receives it through onCreate.
    /// </summary>
    void Init()
    {
        if (mAndroidAdClass == null)
            mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
        if (mAndroidPayClass == null)
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
        if (mActivity == null)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(UnityPlayerName))
            {
                mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        if (mAndroidAdClass != null && mActivity != null)
            mAndroidAdClass.CallStatic("init", mActivity);
        if (mAndroidPayClass != null && mActivity != null)
            mAndroidPayClass.CallStatic("onCreate", mActivity);


        GameObject advedioobj = new GameObject();
        advedioobj.name = "AdVedioCallBack";
        // The ad class is given this object's name through setHandleName, and AdVedioCallBack is
        // attached to the same object; the pay class gets the PayCallback object in the same way.
        SetHandleName(advedioobj.name);
        advedioobj.AddComponent<AdVedioCallBack>();

        GameObject payobj = new GameObject();
        payobj.name = "PayCallback";
        if (mAndroidPayClass != null)
            mAndroidPayClass.CallStatic("setHandleName", payobj.name);
        payobj.AddComponent<AdPayCallback>();
    }

    void SetHandleName(string name)
    {
        mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }

    /// <summary>
    /// GetInt returns -1 when AD_Free was never stored, so banners show only until a payment sets
    /// it to 1.
    /// </summary>
    public void ShowBanner(string position)
    {
        if(PlayerPrefs.GetInt("AD_Free", -1) == -1)
        {
            Debug.Log("+++ ShowBanner: " + position);
            mAndroidAdClass.CallStatic("showBanner", mActivity, position);
        }
    }

    public void CloseBanner()
    {
        Debug.Log("+++ CloseBanner ");
        mAndroidAdClass.CallStatic("closeBannerAd", mActivity);
    }

    /// <summary>
    /// Goes through AdVedioCallBack so the native call happens half a second later; FullScreenAd
    /// itself has no ad-free check.
    /// </summary>
    public void ShowFullScreenAd(string type)
    {
        if (PlayerPrefs.GetInt("AD_Free", -1) == -1)
        {
            Debug.Log("+++ ShowFullScreenAd: " + type);
            AdVedioCallBack.Instance.DelayFullAd(type);
        }
    }

    public void FullScreenAd(string type)
    {
        if (mAndroidAdClass != null)
            mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
    }

    public void ShowFirst()
    {
        Debug.Log("+++ ShowFirst");
        if (PlayerPrefs.GetInt("AD_Free", -1) == -1)
            mAndroidAdClass.CallStatic("showFullAd", mActivity, "10");
    }

    public void ShowVideoAd(string type)
    {
        Debug.Log("+++ ShowVideoAd: " + type);
        if (mAndroidAdClass != null)
            mAndroidAdClass.CallStatic("showVideo", mActivity, type);
    }

    public void MoreGame()
    {
        mAndroidAdClass.CallStatic("MoreGame", mActivity, "moregame");
    }

    public void ExitGame()
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure exit game?");
        }
    }

    public void Toast(string msg)
    {
        Debug.Log("+++ Show Toast:" + msg);
        mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }

    /// <summary>
    /// Doubles both amounts before showing them, for example gold 50 shows as 100; the
    /// single-argument overload shows gold unchanged.
    /// </summary>
    public void ShowVideoRewardDlg(int gold, int cash)
    {
        Toast(string.Format("Congratulations! Get a double rewards, Gold: {0}, Cash: {1}", gold*2, cash*2));
    }

    public void ShowVideoRewardDlg(int gold)
    {
        Toast(string.Format("Congratulations! Get a double rewards, Gold: {0}", gold));
    }

    /// <summary>
    /// Sets the flag so CheckInVideoIconArea skips the native hit test while the icon is hidden.
    /// </summary>
    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        isShowVideoIcon = true;
        if (mAndroidAdClass != null)
            mAndroidAdClass.CallStatic("showVideoIcon", imgName, position,  x, y, w, h, animation);
    }

    public void HiddenVideoIcon()
    {
        isShowVideoIcon = false;
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }

    public void ShowVideoIcon()
    {
        ShowVideoIcon("doublereward_icon", "14", 80, 90, 200, 180, true);
    }

    /// <summary>
    /// Only the first touch in its Began phase is tested, so a held finger reports a hit once. The
    /// Java class decides whether that screen position lies inside the icon.
    /// </summary>
    public bool CheckInVideoIconArea()
    {
        if (!isShowVideoIcon)
        {
            return false;
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                float x = Input.GetTouch(0).position.x;
                float y = Input.GetTouch(0).position.y;
                bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x, y);
                Debug.Log("+++ CheckInVideoIconArea : x: " + x + " y: " + y + "flag: " + flag);
                return flag;
            }
        }
        return false;
    }

    public void Pay(int payid)
    {
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            mAndroidPayClass.CallStatic("doCharge", payid);
        }
    }

    public void Pay(int payid, string payStr)
    {
        if (mAndroidPayClass != null) 
        {
            Debug.Log("+++ pay id: " + payid);
            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
        }
    }


    //sku 通用
    static public string[] Skus = { "ft_zas_g_6", "ft_zas_g_2", "ft_zas_g_3", "ft_zas_g_4", "ft_zas_g_5", "ft_zas_c_1", "ft_zas_c_2", "ft_zas_c_3", "ft_zas_c_4", "ft_zas_c_5" };
    /// <summary>
    /// Uses the SKU's index in Skus as the pay id. For example, "ft_zas_g_2" sits at index 1 and
    /// calls Pay(1, "ft_zas_g_2"). An unknown SKU does nothing.
    /// </summary>
    public void Pay(string sku)
    {
        for (int i = 0; i < Skus.Length; i++)
        {
            if (sku == Skus[i])
            {
                Pay(i, sku);
                return;
            }
        }
    }


    int levelIndex = 0;

    /// <summary>
    /// Shows an ad only when returning to GamePanel from one of the listed panels, each with its
    /// own type code; any other pair does nothing.
    /// </summary>
    public void Back(string nextName, string currentName)
    {
        if (nextName == "GamePanel" && currentName == "Equip")
            ShowFullScreenAd("16");
        else if (nextName == "GamePanel" && currentName == "profile")
            ShowFullScreenAd("17");
        else if (nextName == "GamePanel" && currentName == "shop")
            ShowFullScreenAd("18");
        else if(nextName == "GamePanel" && currentName == "weapon")
            ShowFullScreenAd("19");
        else if (nextName == "GamePanel" && currentName == "Spinner")
            ShowFullScreenAd("20");
    }
 
    /// <summary>
    /// The name argument is ignored; every game end requests the same ad type.
    /// </summary>
    public void GameEndAd(string name)
    {
        ShowFullScreenAd("12");
    }


    /// <summary>
    /// Set by ShowPauseAd and read each frame by AdVedioCallBack.Update, which clears it after five
    /// seconds.
    /// </summary>
    public bool isPaused = false;
    public void Load()
    {
        string filePath = Application.streamingAssetsPath + "/0.dat";
        StartCoroutine(ILoad(filePath));
    }

    IEnumerator ILoad(string path)
    {
        // WWW is used because streamingAssets on Android lies inside the package and cannot be
        // read as a plain file path.
        WWW www = new WWW(path);
        yield return www;
        string name = www.text;
        www.Dispose();
        Debug.LogFormat("+++--- name: {0}", name);
        // The part before '_' is the ad class name and the part after it is the pay class name.
        // Init runs only after both are assigned.
        string[] classNames = name.Split('_');
        AndroidAdClassName = classNames[0];
        AndroidPayClassName = classNames[1];
        Init();
    }

    /// <summary>
    /// The timer is reset along with the flag, so each pause waits the full five seconds before its
    /// ad.
    /// </summary>
    public void ShowPauseAd()
    {
        isPaused = true;
        AdVedioCallBack.Instance._time = 0;
    }

    /// <summary>
    /// Clearing the flag before five seconds pass cancels the pending pause ad.
    /// </summary>
    public void HidePauseAd()
    {
        isPaused = false;
        AdVedioCallBack.Instance._time = 0;
    }
}
