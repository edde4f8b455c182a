/*
 * On click, opens the privacy settings. The button stays hidden until JalvaTix reports whether the
 * user may manage privacy: true shows it and false destroys it.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Button_ShowPrivacySettings")]
    public class Button_ShowPrivacySettings : ButtonBase
    {
        protected override void OnClick ()
        {
            JalvaTix.ShowPrivacySettings ();
        }

        private void Start ()
        {
            // The button is hidden before the listener is registered, so an answer delivered
            // during registration is not undone, and the button stays hidden until an answer
            // arrives.
            gameObject.SetActive (false);
            JalvaTix.AddSelectToManagePrivacyListener (OnSelectToManagePrivacy);
        }

        private void OnDestroy ()
        {
            JalvaTix.RemoveSelectToManagePrivacyListener (OnSelectToManagePrivacy);
        }

        private void OnSelectToManagePrivacy (bool managePrivacy)
        {
            if (managePrivacy == false) {
                Destroy (gameObject);
            } else {
                gameObject.SetActive (true);
            }
        }
    }
}
