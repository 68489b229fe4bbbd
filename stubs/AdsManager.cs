// Stand-in for the ad service (AdsManager): no ad is fetched or shown; each call prints what the
// player would have seen, and a rewarded video counts as watched.
using System;

public static class AdsManager
{
    public static void ShowPageBanner()
    {
        Console.WriteLine("ad: page banner shown");
    }

    public static void ShowRewardedVideo(Action onDone, Action onSkip, Action onFail, bool unused)
    {
        Console.WriteLine("ad: rewarded video shown");
        onDone();
    }

    public static void CloseCurrentPanelQuestion()
    {
        Console.WriteLine("ad: panel closed");
    }
}
