/*
 * Receives reward-video results and runs a one-shot reward action when the result parses to 1. It
 * also delays full-screen ads by half a second on a coroutine. While Adunion4Unity.isPaused is
 * set, it counts time and shows a pause ad after five seconds unless AD_Free is set. Adunion4Unity
 * creates this object in Init and resets _time and isPaused through ShowPauseAd and HidePauseAd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour
{
    private Action callback;
    private static AdVedioCallBack mInstance;
    public static AdVedioCallBack Instance { get { return mInstance; } }
    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            if (int.Parse(result) == 1)
            {
                Debug.Log("+++AdVedioCallBack");
                if (callback == null)
                    Debug.Log("this callback null");
                if (callback != null)
                {
                    callback();
                    callback = null;
                }
            }
        }
    }

    public void SetCallback(Action action)
    {
        Debug.Log("setcallback");
        callback = action;
    }

    /// <summary>
    /// Seconds counted while paused; it is public so Adunion4Unity can reset it when a pause starts
    /// or ends.
    /// </summary>
    public float _time = 0;

    public void DelayFullAd(string type)
    {
        StartCoroutine(IFullAd(type));
    }

    IEnumerator IFullAd(string type)
    {
        yield return new WaitForSeconds(0.5f);
        Adunion4Unity.Instance.FullScreenAd(type);
    }
    
    void Update()
    {
        if (Adunion4Unity.Instance.isPaused)
        {
            if (_time >= 5)
            {
                if (PlayerPrefs.GetInt("AD_Free", -1) == -1)
                    Adunion4Unity.Instance.FullScreenAd("13");
                Adunion4Unity.Instance.isPaused = false;

                _time = 0;
            }
            else
            {
                // Unscaled time keeps counting even if Time.timeScale is set to zero during a
                // pause.
                _time += Time.unscaledDeltaTime;
            }
        }
    }
}
