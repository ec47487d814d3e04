/*
 * xUnit tests drive Adunion4Unity through the stub SDKs and check what those print or send back
 * through the callback objects. The static constructor loads the SDKs once and keeps that output.
 * Each check then captures console output around its own actions with Run, and Shows and
 * ShowsNothing assert on the AdSdk lines. Frames are advanced by hand with Engine.RunFrame to step
 * delayed ads. Tests share the singleton, PaySdk.Pays and the AD_Free PlayerPrefs key, so the paid
 * test resets the last two in finally.
 */
using System;
using System.IO;
using com.adunion.sdk;
using UnityEngine;
using Xunit;

public class JobTests
{
    private static readonly string loaded;
    private readonly Adunion4Unity ads = Adunion4Unity.Instance;

    static JobTests()
    {
        // Load runs only once for all tests, so its init lines are kept in loaded for the load
        // check.
        loaded = Run(() =>
        {
            Adunion4Unity.Instance.Load();
            Engine.RunFrame(0.25f);
        });
    }

    private static string Run(Action action)
    {
        // Console.Out is swapped and not restored, so anything printed outside Run lands in the
        // last writer and is never checked.
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        action();
        return output.ToString();
    }

    private static void Shows(string line, Action action)
    {
        Assert.Contains("AdSdk " + line, Run(action));
    }

    private static void ShowsNothing(Action action)
    {
        Assert.DoesNotContain("AdSdk", Run(action));
    }

    private static bool TouchAt(Adunion4Unity ads, float x, float y)
    {
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2 { x = x, y = y } } };
        return ads.CheckInVideoIconArea();
    }

    [Fact]
    public void LoadBindsBothSdksAndCallbackObjects()
    {
        Assert.Contains("AdSdk init", loaded);
        Assert.Contains("PaySdk onCreate", loaded);
        Assert.NotNull(AdVedioCallBack.Instance);
        Assert.NotNull(AdPayCallback.Instance);
    }

    [Fact]
    public void Banner()
    {
        Shows("showBanner 1", () => ads.ShowBanner("1"));
        Shows("closeBannerAd", () => ads.CloseBanner());
    }

    [Fact]
    public void FullScreenAdsShowAfterHalfASecond()
    {
        // The ad waits half a second: after one 0.25 s frame nothing is shown, and the second 0.25
        // s frame shows id 11.
        ShowsNothing(() => { ads.ShowFullScreenAd("11"); Engine.RunFrame(0.25f); });
        Shows("showFullAd 11", () => Engine.RunFrame(0.25f));
        Shows("showFullAd 15", () => ads.FullScreenAd("15"));
        Shows("showFullAd 10", () => ads.ShowFirst());
    }

    [Fact]
    public void PlacementAds()
    {
        string[] panels = { "Equip", "profile", "shop", "weapon", "Spinner" };
        // Each panel maps to full-screen id 16 + i; for example, "shop" at i = 2 gives showFullAd
        // 18. Capturing i is fine because Shows runs the action at once.
        for (int i = 0; i < panels.Length; i++)
            Shows("showFullAd " + (16 + i), () => { ads.Back("GamePanel", panels[i]); Engine.RunFrame(0.5f); });
        Shows("showFullAd 12", () => { ads.GameEndAd("level"); Engine.RunFrame(0.5f); });
    }

    [Fact]
    public void BackFromAnUnmappedPairShowsNothing()
    {
        ShowsNothing(() => { ads.Back("GamePanel", "Map"); ads.Back("Menu", "shop"); Engine.RunFrame(0.5f); });
    }

    [Fact]
    public void PauseAdShowsAfterFiveSecondsUnlessHidden()
    {
        ads.ShowPauseAd();
        // The first 5 s frame is not yet enough, and the next 0.25 s frame shows id 13.
        ShowsNothing(() => Engine.RunFrame(5));
        Shows("showFullAd 13", () => Engine.RunFrame(0.25f));
        ads.ShowPauseAd();
        ads.HidePauseAd();
        // Ten more seconds show nothing, so HidePauseAd cancels the pending ad rather than
        // delaying it.
        ShowsNothing(() => { Engine.RunFrame(5); Engine.RunFrame(5); });
    }

    [Fact]
    public void RewardedVideoCallsBackOnce()
    {
        int rewards = 0;
        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        ads.ShowVideoAd("2");
        // The stub answers "1" for both videos, yet only one reward is expected, so the callback
        // must be used up by its first firing.
        ads.ShowVideoAd("2");
        Assert.Equal(1, rewards);
    }

    [Fact]
    public void VideoIconTouchInside()
    {
        ads.ShowVideoIcon();
        // The stub checks the touch with RectangleF.Contains on the x, y, w and h given to
        // showVideoIcon. (100, 100) must fall inside that rectangle and (300, 100) outside it.
        Assert.True(TouchAt(ads, 100, 100));
    }

    [Fact]
    public void VideoIconMissesOutsideWithoutTouchOrHidden()
    {
        ads.ShowVideoIcon();
        Assert.False(TouchAt(ads, 300, 100));
        // With no touch the check is false, even while the icon is shown.
        Input.touches = new Touch[0];
        Assert.False(ads.CheckInVideoIconArea());
        ads.HiddenVideoIcon();
        Assert.False(TouchAt(ads, 100, 100));
    }

    [Fact]
    public void Dialogs()
    {
        Shows("showAlertDialog hi", () => ads.Toast("hi"));
        // The 10 gold and 3 cash are shown doubled, as 20 and 6.
        Shows("showAlertDialog Congratulations! Get a double rewards, Gold: 20, Cash: 6", () => ads.ShowVideoRewardDlg(10, 3));
        Shows("showExitDialog Are you sure exit game?", () => ads.ExitGame());
        Shows("MoreGame moregame", () => ads.MoreGame());
    }

    [Fact]
    public void PaidPurchaseCallsBackAndStopsAds()
    {
        string bought = null;
        AdPayCallback.Instance.SetCallback(payStr => bought = payStr);
        PaySdk.Pays = true;
        try
        {
            // ft_zas_c_1 is charged as pay id 5; with Pays set, the stub answers "1,5,ft_zas_c_1".
            Assert.Contains("PaySdk doCharge 5 ft_zas_c_1", Run(() => ads.Pay("ft_zas_c_1")));
            Assert.Equal("ft_zas_c_1", bought);
            // After a paid purchase, no banner, first, full-screen or pause ad prints anything,
            // even across 5.5 s of frames.
            ShowsNothing(() => { ads.ShowBanner("1"); ads.ShowFirst(); ads.ShowFullScreenAd("11"); ads.ShowPauseAd(); Engine.RunFrame(5); Engine.RunFrame(0.5f); });
        }
        finally
        {
            PaySdk.Pays = false;
            // Both values are static and shared, so resetting them keeps later tests unpaid and
            // showing ads.
            PlayerPrefs.DeleteKey("AD_Free");
        }
    }

    [Fact]
    public void UnpaidOrUnknownSkuGivesNothing()
    {
        string bought = null;
        AdPayCallback.Instance.SetCallback(payStr => bought = payStr);
        Assert.Contains("PaySdk doCharge 5", Run(() => ads.Pay("ft_zas_c_1")));
        // An unknown SKU never reaches the pay SDK.
        Assert.DoesNotContain("doCharge", Run(() => ads.Pay("ft_zas_x")));
        Assert.Null(bought);
        // The -1 default proves AD_Free was never written.
        Assert.Equal(-1, PlayerPrefs.GetInt("AD_Free", -1));
    }

    [Fact]
    public void HandleResultIgnoresEmptyAndOtherResults()
    {
        int rewards = 0;
        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        // Empty and "0" results must neither reward nor set AD_Free.
        AdVedioCallBack.Instance.handleResult("");
        AdVedioCallBack.Instance.handleResult("0");
        AdPayCallback.Instance.handleResult("");
        Assert.Equal(0, rewards);
        Assert.Equal(-1, PlayerPrefs.GetInt("AD_Free", -1));
    }
}
