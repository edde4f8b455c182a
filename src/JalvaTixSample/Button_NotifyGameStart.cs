/*
 * On each click of the attached Button, reports a game start to JalvaTix, always passing -1 as the
 * argument.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Button_NotifyGameStart")]
    public class Button_NotifyGameStart : ButtonBase
    {
        protected override void OnClick ()
        {
            JalvaTix.NotifyGameStart (-1);
        }
    }
}
