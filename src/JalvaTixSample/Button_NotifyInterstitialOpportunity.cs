/*
 * On each click of the attached Button, reports an interstitial ad opportunity to JalvaTix and
 * takes no further action on the outcome.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Button_NotifyInterstitialOpportunity")]
    public class Button_NotifyInterstitialOpportunity : ButtonBase
    {
        protected override void OnClick ()
        {
            JalvaTix.NotifyInterstitialOpportunity ();
        }
    }
}
