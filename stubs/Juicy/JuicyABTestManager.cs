/*
 * Stands in for the publisher SDK's A/B test manager: the component on the SDK object of the first
 * scene. It is kept across scene loads, plugs the ABTestManagerBase on its own object (the
 * FirebaseRemoteConfigManager) and hands the cohort that comes back to JalvaTix. Its order makes it
 * awake before the ABTestManagerBase and the cohort behaviours.
 */
using UnityEngine;

namespace Juicy
{
    [DefaultExecutionOrder(-31800)]
    [AddComponentMenu("JalvaTix/JuicyABTestManager")]
    public class JuicyABTestManager : MonoBehaviour
    {
        public const string CohortVariantID_ParameterName = "CohortVariantID";

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);

            global::DraneVan.ABTestManagerBase abTestManagerBase = GetComponent<global::DraneVan.ABTestManagerBase>();
            abTestManagerBase.Plug(this);
        }

        public void SetCohort(Cohort cohort)
        {
            JalvaTix.SetCohort(cohort);
        }
    }
}
