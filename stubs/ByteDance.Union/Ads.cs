// Stand-in for the Pangle ads SDK (ByteDance.Union): a plain ad service with only the members the
// game's AdsCellInfo and AdsManager call. A load answers its listener at once with an ad; a show
// tells the interaction listener that the ad was shown and closed. There is no ad network here.
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative() => new AdNative();
    }

    public enum AdOrientation
    {
        Vertical,
        Horizontal
    }

    public class AdSlot
    {
        public class Builder
        {
            /// <summary>
            /// Unlike the real builder, which records each setting for the request, these setters
            /// ignore their arguments and Build returns an empty slot.
            /// </summary>
            public Builder SetCodeId(string codeId) => this;
            public Builder SetSupportDeepLink(bool support) => this;
            public Builder SetImageAcceptedSize(int width, int height) => this;
            public Builder SetExpressViewAcceptedSize(float width, float height) => this;
            public Builder SetOrientation(AdOrientation orientation) => this;
            public Builder SetAdCount(int count) => this;
            public AdSlot Build() => new AdSlot();
        }
    }

    public class AdNative
    {
        /// <summary>
        /// This stub never calls OnError or OnExpressFullScreenVideoAdLoad, so a load never fails
        /// and never takes the express path.
        /// </summary>
        public void LoadFullScreenVideoAd(AdSlot adSlot, IFullScreenVideoAdListener listener)
        {
            listener.OnFullScreenVideoAdLoad(new FullScreenVideoAd());
            listener.OnFullScreenVideoCached();
        }

        public void LoadExpressInterstitialAd(AdSlot adSlot, IExpressAdListener listener)
        {
            listener.OnExpressAdLoad(new List<ExpressAd> { new ExpressAd() });
        }
    }

    public class FullScreenVideoAd
    {
        private IFullScreenVideoAdInteractionListener listener;

        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// The download listener is dropped and never called.
        /// </summary>
        public void SetDownloadListener(IAppDownloadListener listener)
        {
        }

        /// <summary>
        /// OnSkippedVideo and OnVideoError are never called here, so each show plays to the end.
        /// </summary>
        public void ShowFullScreenVideoAd()
        {
            listener?.OnAdShow();
            listener?.OnVideoComplete();
            listener?.OnAdClose();
        }
    }

    public class ExpressFullScreenVideoAd
    {
    }

    public class ExpressAd
    {
        private static readonly Dictionary<int, ExpressAd> loaded = new Dictionary<int, ExpressAd>();

        public readonly int handle;

        public ExpressAd()
        {
            handle = loaded.Count + 1;
            loaded[handle] = this;
        }

        internal static ExpressAd Find(int handle) => loaded[handle];

        public void SetDownloadListener(IAppDownloadListener listener)
        {
        }
    }

    public class NativeAdManager
    {
        private static readonly NativeAdManager instance = new NativeAdManager();

        public static NativeAdManager Instance() => instance;

        /// <summary>
        /// The activity argument is ignored. A handle that was never loaded throws
        /// KeyNotFoundException.
        /// </summary>
        public void ShowExpressInterstitialAd(AndroidJavaObject activity, int handle, IExpressAdInteractionListener listener)
        {
            var ad = ExpressAd.Find(handle);
            listener.OnAdShow(ad);
            listener.OnAdClose(ad);
        }
    }

    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
        void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad);
        void OnFullScreenVideoCached();
    }

    public interface IExpressAdListener
    {
        void OnError(int code, string message);
        void OnExpressAdLoad(List<ExpressAd> ads);
    }

    public interface IFullScreenVideoAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnSkippedVideo();
    }

    public interface IExpressAdInteractionListener
    {
        void OnAdClicked(ExpressAd ad);
        void OnAdShow(ExpressAd ad);
        void OnAdViewRenderError(ExpressAd ad, int code, string message);
        void OnAdViewRenderSucc(ExpressAd ad, float width, float height);
        void OnAdClose(ExpressAd ad);
    }

    public interface IAppDownloadListener
    {
        void OnIdle();
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFinished(long totalBytes, string fileName, string appName);
        void OnInstalled(string fileName, string appName);
    }
}
