/*
 * Writes the applied cohort's A/B variant ID into the Text component on the same GameObject, using
 * the Text cached in OnAwake.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/VariantIDLabel")]
    [DefaultExecutionOrder (-31900)]
    public class VariantIDLabel : CohortBehaviour
    {
        private Text text;

        protected override void OnCohortSet (Cohort cohort)
        {
            // For example, a variantID of 3 shows "AB Test Variant ID = 3".
            text.text = "AB Test Variant ID = " + cohort.variantID;
        }

        protected override void OnAwake ()
        {
            text = GetComponent<Text> ();
        }
    }
}
