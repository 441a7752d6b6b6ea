// Stand-in for the ads: no ad is shown here and there is no connection, so both flags start false.
// Put on the "AdMob"-tagged object, it records what it was asked to show or hide.
using System.Collections.Generic;
using UnityEngine;

public class AdsPritaRen : MonoBehaviour
{
    public static bool deleteCanvas, hassConnection;
    public readonly List<string> asked = new List<string>();

    void ShowInterstitial() { asked.Add("ShowInterstitial"); }
    void ShowBanner() { asked.Add("ShowBanner"); }
    void HideBanner() { asked.Add("HideBanner"); }
}
