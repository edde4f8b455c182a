/*
 * On click, shows a rewarded ad and logs whether it ended successfully. No reward is granted here;
 * the success flag only goes to the Unity console.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Button_ShowRewarded")]
    public class Button_ShowRewarded : ButtonBase
    {
        protected override void OnClick ()
        {
            JalvaTix.ShowRewarded (OnRewardedEnd);
        }

        private void OnRewardedEnd (bool success)
        {
            Debug.Log ("Button_ShowRewarded : OnRewardedEnd : success = " + success);
        }
    }
}
