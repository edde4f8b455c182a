/*
 * On each click of the attached Button, asks JalvaTix to hide the banner ad, using ButtonBase's
 * click wiring.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Button_HideBanner")]
    public class Button_HideBanner : ButtonBase
    {
        protected override void OnClick ()
        {
            JalvaTix.HideBanner ();
        }
    }
}
