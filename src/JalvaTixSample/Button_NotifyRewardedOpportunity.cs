/*
 * On click, reports a rewarded ad opportunity. The linked show-rewarded button is enabled only
 * while JalvaTix's callback says a rewarded ad can be called.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Button_NotifyRewardedOpportunity")]
    public class Button_NotifyRewardedOpportunity : ButtonBase
    {
        public Button showRewardedButton;

        protected override void OnClick ()
        {
            JalvaTix.NotifyRewardedOpportunity (OnRewardedCanBeCalled);
        }

        private void Start ()
        {
            // The button starts disabled, so it can't be pressed before any callback has answered.
            showRewardedButton.interactable = false;
        }

        /// <summary>
        /// Each answer overwrites interactable, so a later false disables the button again.
        /// </summary>
        private void OnRewardedCanBeCalled (bool canBeCalled)
        {
            Debug.Log ("Button_NotifyRewardedOpportunity : OnRewardedCanBeCalled : canBeCalled = " + canBeCalled);
            showRewardedButton.interactable = canBeCalled;
        }
    }
}
