/*
 * On click, opens the mediation test suite. At Start, the button destroys itself unless
 * UseMediationTestSuite is set in JalvaTix's settings, so it appears only when that option is on.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Button_ShowMediationTestSuite")]
    public class Button_ShowMediationTestSuite : ButtonBase
    {
        protected override void OnClick ()
        {
            JalvaTix.ShowMediationTestSuite ();
        }

        private void Start ()
        {
            if (!JalvaTix.Settings.UseMediationTestSuite) {
                Destroy (gameObject);
            }
        }
    }
}
