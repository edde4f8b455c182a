/*
 * Stands in for the publisher SDK's settings asset. The start builds one and hands it over through
 * JalvaTix.Settings. DefaultCohort gives the names and default values that remote config may
 * replace; the editor test cohort, when on, is used instead of any fetch.
 */
using UnityEngine;

namespace Juicy
{
    [CreateAssetMenu(fileName = "JalvaTixSettings", menuName = "JalvaTix/Settings")]
    public class JalvaTixSettings : ScriptableObject
    {
        public Cohort DefaultCohort = new Cohort();
        public bool UseEditorTestCohort;
        public Cohort EditorTestCohort = new Cohort();
        public bool DebugFirebaseRemoteConfig;
        public bool UseMediationTestSuite;
    }
}
