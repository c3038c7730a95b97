// Stand-in for the banner ad service (GoogleMobileAds): showing or hiding the banner prints a line.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        string adUnitId;

        public BannerView(string adUnitId) { this.adUnitId = adUnitId; }
        public void Show() { Console.WriteLine("banner: " + adUnitId + " shown"); }
        public void Hide() { Console.WriteLine("banner: " + adUnitId + " hidden"); }
    }
}
