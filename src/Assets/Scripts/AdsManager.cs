using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 广告类型
/// </summary>
public enum AdsType
{
    /// <summary>
    /// PalyAds treats every value other than this one as full-screen video.
    /// </summary>
    AdsType_Intersititial,
    AdsType_fullScreenVideoAd
}

/// <summary>
/// 提供广告能力
/// </summary>
public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. Listeners and Game read it without null checks, so an AdsManager must
    /// exist before any ad callback or state change.
    /// </summary>
    public static AdsManager Instance;
    /// <summary>
    /// 穿山甲原生广告类
    /// </summary>
    ByteDance.Union.AdNative adNative;

    /// <summary>
    /// 插屏广告的实体类s
    /// </summary>
    private AdsCellInfo intersititialAd;

    /// <summary>
    /// 全屏视频广告能力
    /// </summary>
    private AdsCellInfo fullScreenVideoAd;


    [SerializeField]
    public Text information;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 关闭处理的广告(退出游戏界面)
    /// </summary>
    public void DisposeAds()
    {
        // Both cells are created in Start; calling this before Start throws on null.
        intersititialAd.DisposeAds();
        fullScreenVideoAd.DisposeAds();
    }

    void Start()
    {
        //初始化广告类
        intersititialAd = new AdsCellInfo(AdsType.AdsType_Intersititial);
        fullScreenVideoAd = new AdsCellInfo( AdsType.AdsType_fullScreenVideoAd);

        Debug.Log("init ads");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 预加载广告能力
    /// </summary>
    public void Ready()
    {
        // Starts both loads together; each cell keeps its own loaded ad.
        intersititialAd.LoadExpressInterstitialAd();
        fullScreenVideoAd.LoadExpressFullScreenVideoAd();
    }

    /// <summary>
    /// 根据广告类型播放广告能力
    /// </summary>
    /// <param name="type"></param>
    public void PalyAds( AdsType type)
    {
        if (type == AdsType.AdsType_Intersititial)
        {
            intersititialAd.ShowExpressInterstitialAd();
        }
        else
        {
            fullScreenVideoAd.ShowExpressFullScreenVideoAd();
        }
    }

    /// <summary>
    /// 关闭广告
    /// </summary>
    public void CloseAds()
    {
        Debug.Log("closeAds");
        DisposeAds();
    }
}
