/*
 * On click, restores purchases. At Start, the button deactivates itself, rather than being
 * destroyed, when restoring isn't supported.
 */
using Juicy;

namespace JalvaTixSample
{
    public class JuicyExtend_RetrieveButton : ButtonBase
    {
        protected override void OnClick ()
        {
            JalvaTix.RestorePurchases ();
        }

        private void Start ()
        {
            if (!JalvaTix.RestorePurchasesSupported) {
                gameObject.SetActive (false);
            }
        }
    }
}
