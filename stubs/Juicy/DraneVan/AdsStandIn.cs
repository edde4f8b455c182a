/*
 * Stands in for the ad mediation behind JalvaTix (banners, interstitials, rewarded videos). While
 * Online, a rewarded video is ready and always plays to the end; offline, none is ready and a show
 * fails. Interstitials and banners only print a line, and none shows once AdsRemoved is set.
 * The start switches Online with its offline and online commands.
 */
using System;
using UnityEngine;

namespace Juicy.DraneVan
{
    public static class AdsStandIn
    {
        public static bool Online = true;
        public static bool AdsRemoved;

        public static void ShowBanner()
        {
            Show("banner");
        }

        public static void HideBanner()
        {
            Debug.Log("Ads: banner hidden");
        }

        public static void NotifyInterstitialOpportunity()
        {
            Show("interstitial");
        }

        private static void Show(string ad)
        {
            if (AdsRemoved)
            {
                Debug.Log("Ads: " + ad + " skipped (ads removed)");
            }
            else if (!Online)
            {
                Debug.Log("Ads: no " + ad + " (offline)");
            }
            else
            {
                Debug.Log("Ads: " + ad + " shown");
            }
        }

        public static void NotifyRewardedOpportunity(Action<bool> onAnswer)
        {
            onAnswer(Online);
        }

        public static void ShowRewarded(Action<bool> onEnd)
        {
            if (Online)
            {
                Debug.Log("Ads: rewarded video played to the end");
            }
            else
            {
                Debug.Log("Ads: no rewarded video (offline)");
            }

            onEnd(Online);
        }

        public static void ShowMediationTestSuite()
        {
            Debug.Log("Ads: mediation test suite open");
        }
    }
}
