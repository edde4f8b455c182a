/*
 * Stands in for the in-app store behind JalvaTix. It answers as for a player who never pays: the
 * remove-ads purchase fails and a restore finds nothing, so onDelivered is never called. Restoring
 * is supported.
 */
using System;
using UnityEngine;

namespace Juicy.DraneVan
{
    public static class StoreStandIn
    {
        public static bool RestorePurchasesSupported
        {
            get { return true; }
        }

        public static void BuyRemoveAds(Action onDelivered)
        {
            Debug.Log("Store: remove ads purchase failed (not paid)");
        }

        public static void RestorePurchases(Action onDelivered)
        {
            Debug.Log("Store: restore found no purchases");
        }
    }
}
