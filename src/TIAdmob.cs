using UnityEngine;
using GoogleMobileAds.Api;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The banner ad. It sits on the DataManager object, so it is kept across scenes.
/// </summary>
public class TIAdmob : MonoBehaviour
{
    public static TIAdmob instance;

    BannerView banner;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // A player who bought no-ads never sees the banner.
        if (ObscuredPrefs.GetBool("noads"))
        {
            return;
        }
        banner = new BannerView("banner");
        banner.Show();
    }

    public void hide()
    {
        if (banner != null)
        {
            banner.Hide();
        }
    }
}
