using UnityEngine;

public class MustSeeAds : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Open(AdsType type)
    {
        // The ad is requested right away.
        SeeAdsEvent(type);
    }

    public void Close()
    {
    }

    public void SeeAdsEvent(AdsType type)
    {
        AdsManager.Instance.PalyAds(type);
        // Runs right after the request, not when the ad ends.
        Close();
    }
}
