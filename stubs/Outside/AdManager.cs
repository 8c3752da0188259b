// Stand-in for the game's ad service (AdManager): shows no ad; every rewarded ad counts as watched to the end.
using System;

public class AdManager
{
    public int rewardAdsShown; // stand-in counter for tests

    public void LoadRewardAd(Action reward)
    {
        rewardAdsShown++;
        reward?.Invoke();
    }
}
