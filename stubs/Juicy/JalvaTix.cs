/*
 * Stands in for the publisher SDK's front door. It keeps the cohort and calls every cohort
 * listener, whether it was added before the cohort came or after. Game starts and ends go to every
 * AnalyticsManagerBase with the game's duration and the count of games ended, and BestScore is the
 * highest score seen. Ads go to AdsStandIn, purchases to StoreStandIn and privacy to
 * ConsentStandIn. Remove-ads listeners are called only when the store delivers. Reset clears it
 * all; the start's Boot calls it, and the game never does.
 */
using System;
using System.Collections.Generic;
using Juicy.DraneVan;
using UnityEngine;

namespace Juicy
{
    public static class JalvaTix
    {
        private static Cohort cohort;
        private static readonly List<Action<Cohort>> setCohortListeners = new List<Action<Cohort>>();
        private static readonly List<Action> removeAdsListeners = new List<Action>();

        private static float gameStartTime;
        private static int gamesCount;

        public static int BestScore { get; private set; }

        /// <summary>
        /// The settings asset that the start hands over.
        /// </summary>
        public static JalvaTixSettings Settings { get; set; }

        public static void Reset()
        {
            cohort = null;
            setCohortListeners.Clear();
            removeAdsListeners.Clear();
            gameStartTime = 0f;
            gamesCount = 0;
            BestScore = 0;
            AdsStandIn.Online = true;
            AdsStandIn.AdsRemoved = false;
        }

        // Cohort

        public static void SetCohort(Cohort newCohort)
        {
            JalvaTixLog.Log("JalvaTix : SetCohort : cohort = " + newCohort);
            cohort = newCohort;

            foreach (var listener in new List<Action<Cohort>>(setCohortListeners))
            {
                listener(cohort);
            }
        }

        public static void AddSetCohortListener(Action<Cohort> listener)
        {
            setCohortListeners.Add(listener);

            if (cohort != null)
            {
                listener(cohort);
            }
        }

        public static void RemoveSetCohortListener(Action<Cohort> listener)
        {
            setCohortListeners.Remove(listener);
        }

        // Analytics

        public static void NotifyGameStart(int level)
        {
            gameStartTime = Time.time;

            foreach (var analytics in UnityEngine.Object.FindObjectsOfType<global::DraneVan.AnalyticsManagerBase>())
            {
                analytics.NotifyGameStart(level);
            }
        }

        public static void NotifyGameEnd(int score, bool success, int level)
        {
            float gameDurationInSeconds = Time.time - gameStartTime;
            gamesCount++;

            if (score > BestScore)
            {
                BestScore = score;
            }

            foreach (var analytics in UnityEngine.Object.FindObjectsOfType<global::DraneVan.AnalyticsManagerBase>())
            {
                analytics.NotifyGameEnd(score, success, level, gameDurationInSeconds, gamesCount);
            }
        }

        // Ads

        public static void ShowBanner()
        {
            AdsStandIn.ShowBanner();
        }

        public static void HideBanner()
        {
            AdsStandIn.HideBanner();
        }

        public static void NotifyInterstitialOpportunity()
        {
            AdsStandIn.NotifyInterstitialOpportunity();
        }

        public static void NotifyRewardedOpportunity(Action<bool> onAnswer)
        {
            AdsStandIn.NotifyRewardedOpportunity(onAnswer);
        }

        public static void ShowRewarded(Action<bool> onEnd)
        {
            AdsStandIn.ShowRewarded(onEnd);
        }

        public static void ShowMediationTestSuite()
        {
            AdsStandIn.ShowMediationTestSuite();
        }

        // Store

        public static bool RestorePurchasesSupported
        {
            get { return StoreStandIn.RestorePurchasesSupported; }
        }

        public static void BuyRemoveAds()
        {
            StoreStandIn.BuyRemoveAds(OnRemoveAdsDelivered);
        }

        public static void RestorePurchases()
        {
            StoreStandIn.RestorePurchases(OnRemoveAdsDelivered);
        }

        public static void AddRemoveAdsListener(Action listener)
        {
            removeAdsListeners.Add(listener);
        }

        public static void RemoveRemoveAdsListener(Action listener)
        {
            removeAdsListeners.Remove(listener);
        }

        private static void OnRemoveAdsDelivered()
        {
            AdsStandIn.AdsRemoved = true;

            foreach (var listener in new List<Action>(removeAdsListeners))
            {
                listener();
            }
        }

        // Privacy

        /// <summary>
        /// The consent tool has already given its one answer, so a new listener is called at once
        /// and nothing needs to be kept for later.
        /// </summary>
        public static void AddSelectToManagePrivacyListener(Action<bool> listener)
        {
            listener(ConsentStandIn.CanManagePrivacy);
        }

        public static void RemoveSelectToManagePrivacyListener(Action<bool> listener)
        {
        }

        public static void ShowPrivacySettings()
        {
            ConsentStandIn.ShowPrivacySettings();
        }
    }
}
