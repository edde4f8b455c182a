/*
 * Base class for A/B test sources. JuicyABTestManager is attached through Plug, which then runs
 * Initialize. Subclasses later hand their chosen cohort back to the manager through SetCohort.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using Juicy;

namespace DraneVan
{
    [AddComponentMenu ("JalvaTixInternal/ABTestManagerBase")]
    [DefaultExecutionOrder (-31800 + 1)]
    public abstract class ABTestManagerBase : MonoBehaviour
    {
        /// <summary>
        /// This is set only by Plug, so SetCohort needs Plug to have run first.
        /// </summary>
        private JuicyABTestManager abTestManager;

        public void Plug (JuicyABTestManager abTestManager)
        {
            JalvaTixLog.Log ("ABTestManagerBase : this = " + this + " : Plug");
            // The manager is stored before Initialize runs, so an overriding Initialize can
            // already call SetCohort.
            this.abTestManager = abTestManager;
            Initialize ();
        }

        protected void SetCohort (Cohort cohort)
        {
            JalvaTixLog.Log ("ABTestManagerBase : this = " + this + " : SetCohort : Cohort = " + cohort);
            abTestManager.SetCohort (cohort);
        }

        protected virtual void Initialize ()
        {
            JalvaTixLog.Log ("ABTestManagerBase : this = " + this + " : Initialize");
        }
    }
}
