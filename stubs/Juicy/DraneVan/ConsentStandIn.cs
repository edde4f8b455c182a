/*
 * Stands in for the consent (privacy) tool behind JalvaTix. It has already answered that the user
 * may manage privacy, and showing the settings only prints a line.
 */
using UnityEngine;

namespace Juicy.DraneVan
{
    public static class ConsentStandIn
    {
        public static bool CanManagePrivacy
        {
            get { return true; }
        }

        public static void ShowPrivacySettings()
        {
            Debug.Log("Consent: privacy settings open");
        }
    }
}
