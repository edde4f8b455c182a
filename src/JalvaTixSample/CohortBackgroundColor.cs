/*
 * Tints the camera on the same GameObject with the cohort's "Background" color each time a cohort
 * is applied. OnCohortSet relies on the camera that OnAwake caches from that GameObject.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/CohortBackgroundColor")]
    [DefaultExecutionOrder (-31900)]
    public class CohortBackgroundColor : CohortBehaviour
    {
        private Camera cameraComponent;

        protected override void OnCohortSet (Cohort cohort)
        {
            cameraComponent.backgroundColor = cohort.GetColor ("Background");
        }

        protected override void OnAwake ()
        {
            cameraComponent = GetComponent<Camera> ();
        }
    }
}
