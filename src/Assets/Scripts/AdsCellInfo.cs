/*
 * Wraps the ByteDance Union ad SDK for one ad slot of AdsManager, which can load and show either a
 * full-screen video ad or an express interstitial ad. Each Load method builds an AdSlot and passes
 * it to the lazily created AdNative, together with a listener bound to this instance. When the SDK
 * calls back with a loaded ad, the listener stores it in a field here, and the matching Show
 * method reads that field. Show therefore works only after a load callback has arrived; otherwise
 * it prints a load-first message. Every callback also writes its status into
 * AdsManager.Instance.information, so an AdsManager with that Text must exist before any ad call.
 */
using System.Collections.Generic;
using UnityEngine;
using ByteDance.Union;

/// <summary>
/// 一个广告能力实体类
/// </summary>
public class AdsCellInfo
{
    /// <summary>
    /// 广告能力类型
    /// </summary>
    private AdsType type;
    /// <summary>
    /// Set by ExpressAdListener when an interstitial load succeeds. It stays set after showing, so
    /// ShowExpressInterstitialAd can pass the same ad again until DisposeAds clears it.
    /// </summary>
    private ExpressAd mExpressInterstitialAd;
    /// <summary>
    /// Set by the full-screen load listener and cleared after each show, so each loaded video is
    /// shown at most once per load.
    /// </summary>
    private FullScreenVideoAd fullScreenVideoAd;
    /// <summary>
    /// Android activity, cached by GetActivity after the first lookup.
    /// </summary>
    private AndroidJavaObject activity;
    /// <summary>
    /// Backing field for the AdNative property; it is created on first use.
    /// </summary>
    private AdNative adNative;


    public AdsCellInfo(AdsType _type)
    {
        type = _type;
    }

    /// <summary>
    /// Receives full-screen video load results for the owning AdsCellInfo. An error only reports
    /// the message and leaves fullScreenVideoAd as it was.
    /// </summary>
    private class FullScreenVideoAdListener : IFullScreenVideoAdListener
    {
        private AdsCellInfo adsCellInfo;
        public FullScreenVideoAdListener(AdsCellInfo info)
        {
            adsCellInfo = info;
        }

        public void OnError(int code, string message)
        {
            Debug.LogError("OnFullScreenError: " + message);
            AdsManager.Instance.information.text = "OnFullScreenError: " + message;
        }

        public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
        {
            Debug.Log("OnFullScreenAdLoad");
            AdsManager.Instance.information.text = "OnFullScreenAdLoad";
            //设置全屏视频广告的交互监听回调
            ad.SetFullScreenVideoAdInteractionListener(new FullScreenAdInteractionListener(adsCellInfo));
            ad.SetDownloadListener(new AppDownloadListener(adsCellInfo));
            // The ad is stored only after both listeners are attached. By the time
            // ShowFullScreenVideoAd can see it, show, click, close and download events are already
            // reported.
            adsCellInfo.fullScreenVideoAd = ad;
        }

        public void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad)
        {
        }

        public void OnFullScreenVideoCached()
        {
            Debug.Log("OnFullScreenVideoCached");
            AdsManager.Instance.information.text = "OnFullScreenVideoCached";
        }
    }

    /// <summary>
    /// Receives express interstitial load results. The constructor already writes a status line, so
    /// "ExpressAdListener" appears as soon as a load starts.
    /// </summary>
    private class ExpressAdListener : IExpressAdListener
    {
        private AdsCellInfo adsCellInfo;
        private int type;
        public ExpressAdListener(AdsCellInfo info, int type)
        {
            adsCellInfo = info;
            this.type = type;
            AdsManager.Instance.information.text = "ExpressAdListener";
        }

        public void OnError(int code, string message)
        {
            Debug.LogError("onExpressAdError: " + message);
            AdsManager.Instance.information.text = "onExpressAdError";
        }

        public void OnExpressAdLoad(List<ExpressAd> ads)
        {
            Debug.LogError("OnExpressAdLoad" );
            AdsManager.Instance.information.text = "OnExpressAdLoad";
            // Only the first ad in the list is kept. An empty list leaves mExpressInterstitialAd
            // unchanged, for example still null before any load.
            var i = ads.GetEnumerator();
            if (i.MoveNext())
            {
                adsCellInfo.mExpressInterstitialAd = i.Current;
            }
        }
    }

    public void LoadFullScreenVideoAd()
    {

        // Slot for a horizontal full-screen video with deep links allowed and an accepted image
        // size of 1080 by 1920.
        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId("YOUR_FULLSCREEN_VIDEO_CODE_ID")
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(1080, 1920)
            .SetOrientation(AdOrientation.Horizontal)
            .Build();

        // The load is asynchronous: this returns at once, and the result arrives later in
        // FullScreenVideoAdListener.
        AdNative.LoadFullScreenVideoAd(adSlot, new FullScreenVideoAdListener(this));
    }

    public void ShowFullScreenVideoAd()
    {
        // Reached when no video is held: before the load callback, after a failed load, after an
        // earlier show, or after DisposeAds.
        if (fullScreenVideoAd == null)
        {
            Debug.LogError("请先加载广告");
            AdsManager.Instance.information.text = "请先加载广告";
            return;
        }
        fullScreenVideoAd.ShowFullScreenVideoAd();
        // Cleared right after showing, so a second call without a new load takes the load-first
        // branch.
        fullScreenVideoAd = null;
    }

    /// <summary>
    /// Builds the same slot and listener as LoadFullScreenVideoAd, so both methods fill
    /// fullScreenVideoAd.
    /// </summary>
    public void LoadExpressFullScreenVideoAd()
    {
        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId("YOUR_FULLSCREEN_VIDEO_CODE_ID")
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(1080, 1920)
            .SetOrientation(AdOrientation.Horizontal)
            .Build();
        AdNative.LoadFullScreenVideoAd(adSlot, new FullScreenVideoAdListener(this));
    }

    /// <summary>
    /// Same flow as ShowFullScreenVideoAd: show the stored video once, then drop the reference.
    /// </summary>
    public void ShowExpressFullScreenVideoAd()
    {
        if (fullScreenVideoAd == null)
        {
            Debug.LogError("请先加载广告");
            AdsManager.Instance.information.text = "请先加载广告";
            return;
        }
        fullScreenVideoAd.ShowFullScreenVideoAd();
        fullScreenVideoAd = null;
    }

    /// <summary>
    /// Lazily creates one AdNative per AdsCellInfo with SDK.CreateAdNative and reuses it for every
    /// later load.
    /// </summary>
    private AdNative AdNative
    {
        get
        {
            if (adNative == null)
            {
                adNative = SDK.CreateAdNative();
            }
            return adNative;
        }
    }

    /// <summary>
    /// Handles full-screen load results like FullScreenVideoAdListener: on load it attaches the
    /// interaction and download listeners, then stores the ad in fullScreenVideoAd.
    /// </summary>
    private class ExpressFullScreenVideoAdListener : IFullScreenVideoAdListener
    {
        private AdsCellInfo adsCellInfo;

        public ExpressFullScreenVideoAdListener(AdsCellInfo info)
        {
            adsCellInfo = info;
        }

        public void OnError(int code, string message)
        {
            Debug.LogError("OnFullScreenError: " + message);
            AdsManager.Instance.information.text = "OnFullScreenError: " + message;
        }

        public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
        {
            Debug.Log("OnFullScreenAdLoad");
            AdsManager.Instance.information.text = "OnFullScreenAdLoad";
            //设置全屏视频广告的交互监听回调
            ad.SetFullScreenVideoAdInteractionListener(new FullScreenAdInteractionListener(adsCellInfo));
            ad.SetDownloadListener(new AppDownloadListener(adsCellInfo));
            adsCellInfo.fullScreenVideoAd = ad;
        }

        public void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad)
        {
        }

        public void OnFullScreenVideoCached()
        {
            Debug.Log("OnFullScreenVideoCached");
            AdsManager.Instance.information.text = "OnFullScreenVideoCached";
        }
    }

    /// <summary>
    /// Reports each playback event of a shown full-screen video to the log and the status text.
    /// None of these events changes the ad fields.
    /// </summary>
    private class FullScreenAdInteractionListener : IFullScreenVideoAdInteractionListener
    {

        private AdsCellInfo adsCellInfo;
        public FullScreenAdInteractionListener(AdsCellInfo info)
        {
            adsCellInfo = info;
        }


        public void OnAdShow()
        {
            Debug.Log("fullScreenVideoAd show");
            AdsManager.Instance.information.text = "fullScreenVideoAd show";
        }

        public void OnAdVideoBarClick()
        {
            Debug.Log("fullScreenVideoAd bar click");
            AdsManager.Instance.information.text = "fullScreenVideoAd bar click";
        }

        public void OnAdClose()
        {
            Debug.Log("fullScreenVideoAd close");
            AdsManager.Instance.information.text = "fullScreenVideoAd close";
        }

        public void OnVideoComplete()
        {
            Debug.Log("fullScreenVideoAd complete");
            AdsManager.Instance.information.text = "fullScreenVideoAd complete";
        }

        public void OnVideoError()
        {
            Debug.Log("fullScreenVideoAd OnVideoError");
            AdsManager.Instance.information.text = "fullScreenVideoAd OnVideoError";
        }

        public void OnSkippedVideo()
        {
            Debug.Log("fullScreenVideoAd OnSkippedVideo");
            AdsManager.Instance.information.text = "fullScreenVideoAd skipped";
        }
    }

    /// <summary>
    /// Logs interstitial show, click, render and close events, tagged with the type number given by
    /// the caller (1 from ShowExpressInterstitialAd).
    /// </summary>
    private class ExpressAdInteractionListener : IExpressAdInteractionListener
    {
        private AdsCellInfo adsCellInfo;
        private int type;
        public ExpressAdInteractionListener(AdsCellInfo info, int type)
        {
            adsCellInfo = info;
            this.type = type;
        }

        public void OnAdClicked(ExpressAd ad)
        {
            Debug.LogError("express OnAdClicked,type:" + type);
        }

        public void OnAdShow(ExpressAd ad)
        {
            Debug.LogError("express OnAdShow,type:" + type);
        }

        public void OnAdViewRenderError(ExpressAd ad, int code, string message)
        {
            Debug.LogError("express OnAdViewRenderError,type:" + type);
        }

        public void OnAdViewRenderSucc(ExpressAd ad, float width, float height)
        {
            Debug.LogError("express OnAdViewRenderSucc,type:" + type);
        }

        public void OnAdClose(ExpressAd ad)
        {
            Debug.LogError("express OnAdClose,type:" + type);
        }
    }

    public void LoadExpressInterstitialAd()
    {
        // Requests one express interstitial with an express view size of 350 by 0 and an accepted
        // image size of 1080 by 1920.
        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId("YOUR_INTERSTITIAL_CODE_ID")
            .SetExpressViewAcceptedSize(350, 0)
            .SetSupportDeepLink(true)
            .SetAdCount(1)
            .SetImageAcceptedSize(1080, 1920)
            .Build();
        // The result arrives in ExpressAdListener, which keeps the first returned ad.
        AdNative.LoadExpressInterstitialAd(adSlot, new ExpressAdListener(this, 2));
    }

    public void ShowExpressInterstitialAd()
    {
        if (mExpressInterstitialAd == null)
        {
            Debug.LogError("请先加载广告");
            AdsManager.Instance.information.text = "请先加载广告";
            return;
        }

        // A new interaction listener is made for each show; its type 1 only tags the log lines.
        ExpressAdInteractionListener expressAdInteraction
            = new ExpressAdInteractionListener(this, 1);
        mExpressInterstitialAd.SetDownloadListener(new AppDownloadListener(this));
        // The native manager takes the current Android activity and the ad's handle rather than
        // the ExpressAd object itself.
        NativeAdManager.Instance().ShowExpressInterstitialAd(GetActivity(), mExpressInterstitialAd.handle, expressAdInteraction);
    }

    public AndroidJavaObject GetActivity()
    {
        // The activity is read through JNI from UnityPlayer.currentActivity once and then reused.
        if (activity == null)
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return activity;
    }

    /// <summary>
    /// Turns an ad's app-download progress into fixed status messages. OnIdle does nothing, and
    /// byte counts and names are not displayed.
    /// </summary>
    private class AppDownloadListener : IAppDownloadListener
    {
        private AdsCellInfo adsCellInfo;
        public AppDownloadListener(AdsCellInfo info)
        {
            adsCellInfo = info;
        }

        public void OnIdle()
        {
        }

        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("下载中，点击下载区域暂停");
            AdsManager.Instance.information.text = "下载中，点击下载区域暂停";
        }

        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("下载暂停，点击下载区域继续");
            AdsManager.Instance.information.text = "下载暂停，点击下载区域继续";
        }

        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.LogError("下载失败，点击下载区域重新下载");
            AdsManager.Instance.information.text = "下载失败，点击下载区域重新下载";
        }

        public void OnDownloadFinished(long totalBytes, string fileName, string appName)
        {
            Debug.Log("下载完成，点击下载区域重新下载");
            AdsManager.Instance.information.text = "下载完成，点击下载区域重新下载";
        }

        public void OnInstalled(string fileName, string appName)
        {
            Debug.Log("安装完成，点击下载区域打开");
            AdsManager.Instance.information.text = "安装完成，点击下载区域打开";
        }
    }

    /// <summary>
    /// 释放广告
    /// </summary>
    public void DisposeAds()
    {
        // Only drops the references held here, with no SDK call, so the next show reports that the
        // ad must be loaded first.
        if (mExpressInterstitialAd != null)
        {
            mExpressInterstitialAd = null;

        }
        if (fullScreenVideoAd != null)
        {
            fullScreenVideoAd = null;
        }
    }
}
