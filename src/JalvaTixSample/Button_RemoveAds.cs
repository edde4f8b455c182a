/*
 * On click, starts the remove-ads purchase. From Start until destruction it listens for ad
 * removal. When removal is reported, the button destroys its own GameObject, and OnDestroy then
 * unregisters the listener.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Button_RemoveAds")]
    public class Button_RemoveAds : ButtonBase
    {
        protected override void OnClick ()
        {
            JalvaTix.BuyRemoveAds ();   
        }

        private void Start ()
        {
            JalvaTix.AddRemoveAdsListener (OnRemoveAds);
        }

        private void OnDestroy ()
        {
            JalvaTix.RemoveRemoveAdsListener (OnRemoveAds);
        }

        private void OnRemoveAds ()
        {
            Destroy (gameObject);
        }
    }
}
