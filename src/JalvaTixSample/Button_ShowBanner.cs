/*
 * On each click of the attached Button, asks JalvaTix to show the banner ad. Button_HideBanner
 * does the opposite.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Button_ShowBanner")]
    public class Button_ShowBanner : ButtonBase
    {
        protected override void OnClick ()
        {
            JalvaTix.ShowBanner ();
        }
    }
}
