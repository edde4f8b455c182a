/*
 * On click, restores purchases through JalvaTix. At Start, the button destroys its own GameObject
 * when JalvaTix reports that restoring isn't supported, so it never appears there.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Button_RestorePurchases")]
    public class Button_RestorePurchases : ButtonBase
    {
        protected override void OnClick ()
        {
            JalvaTix.RestorePurchases ();
        }

        private void Start ()
        {
            if (!JalvaTix.RestorePurchasesSupported) {
                Destroy (gameObject);
            }
        }
    }
}
