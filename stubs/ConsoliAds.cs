// Stand-in for the ConsoliAds ad SDK, which is not rebuilt: it shows no ad and prints one line a
// call, so a run shows when the game asks for one.
using System;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public readonly AdIDList adIDList = new AdIDList();

    public void HideBanner() => Console.WriteLine("ad: HideBanner");
    public void ShowBanner(int index) => Console.WriteLine("ad: ShowBanner " + index);
    public void ShowInterstitial(int index) => Console.WriteLine("ad: ShowInterstitial " + index);
}

public class AdIDList
{
    /// <summary>A placeholder address for the store's rating page.</summary>
    public string gpRateUsURL = "https://example.com/rate-us";
}
