/*
 * Receives payment results as comma-separated strings on a GameObject that survives scene loads. A
 * result whose first field is "1" passes its third field to a one-shot callback and stores the
 * AD_Free preference that Adunion4Unity checks before showing ads.
 */
using System;
using UnityEngine;


public class AdPayCallback : MonoBehaviour
{
    private Action<string> callback;
    private static AdPayCallback mInstance;
    public static AdPayCallback Instance { get { return mInstance; } }
    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The callback is cleared after it runs, so each SetCallback call serves one successful
    /// payment. AD_Free is still written when no callback is set.
    /// </summary>
    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            string[] vals = result.Split(',');
            if (vals[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + vals[1]);
                Debug.Log("+++AdPayCallback payStr : " + vals[2]);
                if(callback != null)
                {
                    callback(vals[2]);
                    callback = null;
                }
                PlayerPrefs.SetInt("AD_Free", 1);
            }
        }
    }

    public void SetCallback(Action<string> action)
    {
        callback = action;
    }
}
