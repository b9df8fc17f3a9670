// Stand-in for the ad SDK wrapper (Pangolin): loading marks an ad ready, showing prints its line
// and uses the ad up. No ad is fetched or shown.
using UnityEngine;

public class Pangolin
{
    public static Pangolin _inst = new Pangolin();

    bool m_bRewardAd;
    bool m_bFullScreenAd;

    public void LoadExpressRewardAd() { m_bRewardAd = true; }
    public void LoadExpressFullScreenVideoAd() { m_bFullScreenAd = true; }
    public bool isExpressRewardAdLoaded() { return m_bRewardAd; }

    public void ShowExpressRewardAd()
    {
        Engine.Print("ad: reward video");
        m_bRewardAd = false;
    }

    public void ShowExpressFullScreenVideoAd()
    {
        Engine.Print("ad: full-screen video");
        m_bFullScreenAd = false;
    }
}
