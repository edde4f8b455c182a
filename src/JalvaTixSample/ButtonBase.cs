/*
 * Base class for the sample buttons. Awake finds the Button on the same GameObject and routes its
 * clicks to OnClick, and the listener is removed on destroy. Without a Button component, nothing
 * is wired.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/ButtonBase")]
    public abstract class ButtonBase : MonoBehaviour
    {
        private Button button;
        
        private void Awake ()
        {
            button = GetComponent<Button> ();
            if (button != null) {
                button.onClick.AddListener (OnClick);
            }
        }

        private void OnDestroy ()
        {
            if (button != null) {
                button.onClick.RemoveListener (OnClick);
            }
        }

        protected abstract void OnClick ();
    }
}
