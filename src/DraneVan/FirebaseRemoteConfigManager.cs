/*
 * Builds the A/B test cohort from Firebase Remote Config. Plug starts Firebase initialisation, and
 * its completion callback only raises flags; Update acts on those flags on Unity's main thread.
 * Defaults taken from the settings' default cohort are always registered, and a fetch runs only if
 * initialisation succeeded. When the fetch ends, or initialisation failed, or the editor test
 * cohort is in use, SetupProperties reads each named value back into a new Cohort and passes it to
 * the manager. The two bool flags are the only handoff from the callbacks to Update.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using Juicy;
using System;
using Firebase.RemoteConfig;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DraneVan
{
    [AddComponentMenu ("JalvaTixInternal/FirebaseRemoteConfigManager")]
    [DefaultExecutionOrder (-31799)]
    public class FirebaseRemoteConfigManager : ABTestManagerBase
    {
        /// <summary>
        /// Raised once a cohort can be built: after a fetch ends, after a failed initialisation, or
        /// when the editor test cohort is used. Update clears it and calls SetupProperties once.
        /// </summary>
        private bool readyToSetup;    
        /// <summary>
        /// Set by the initialisation callback, which may not run on the main thread, so the
        /// follow-up work waits for the next Update.
        /// </summary>
        private bool doDelayedTaskAfterFirebaseInitialisationNextFrame;
        /// <summary>
        /// Carries the initialisation result from the callback to the delayed task.
        /// </summary>
        private bool firebaseInitialisationSuccess;

        protected override void Initialize ()
        {
            base.Initialize ();
            JalvaTixLog.Log ("FirebaseRemoteConfigManager : Initialize");
            DoInitialization ();
        }

        private void Update ()
        {
            // Each flag is cleared before its work runs, so each raise triggers exactly one call.
            if (doDelayedTaskAfterFirebaseInitialisationNextFrame) {
                doDelayedTaskAfterFirebaseInitialisationNextFrame = false;
                DelayedTaskAfterFirebaseInitialisationComplete (firebaseInitialisationSuccess);
            }

            // This check comes after the delayed task. When that task sets readyToSetup directly
            // (failed initialisation or editor test cohort), the cohort is therefore set up in the
            // same frame.
            if (readyToSetup) {
                readyToSetup = false;
                SetupProperties ();
            }
        }

        private void DoInitialization ()
        {
            JalvaTixLog.Log ("FirebaseRemoteConfigManager : DoInitialization");
            FirebaseUtility.InitialiseFirebase (OnFirebaseInitialisationComplete);
        }

        /// <summary>
        /// Only records the result here; all Remote Config calls are deferred to Update.
        /// </summary>
        private void OnFirebaseInitialisationComplete (bool success)
        {
            JalvaTixLog.Log ("FirebaseRemoteConfigManager : OnInitialisationComplete : success = " + success);
            firebaseInitialisationSuccess = success;
            doDelayedTaskAfterFirebaseInitialisationNextFrame = true;
        }

        private void DelayedTaskAfterFirebaseInitialisationComplete (bool success)
        {
            JalvaTixLog.Log ("FirebaseRemoteConfigManager : DelayedTaskAfterFirebaseInitialisationComplete : success = " + success);
            // Defaults are registered on both outcomes, so values read in SetupProperties fall
            // back to them when nothing fetched has been activated.
            SetDefault ();

            if (success) {
                Fetch ();
            } else {
                readyToSetup = true;
            }
        }

        /// <summary>
        /// Flattens the default cohort into a single name-to-value map. The variant ID goes under
        /// the shared parameter name, followed by every string, int, float, bool and color setting.
        /// Dictionary.Add throws on a repeated key, so setting names must be unique across all
        /// types and must differ from the variant ID parameter name.
        /// </summary>
        private void SetDefault ()
        {
            Cohort cohort = JalvaTix.Settings.DefaultCohort;

            Dictionary<string, object> defaults = new Dictionary<string, object> ();

            defaults.Add (JuicyABTestManager.CohortVariantID_ParameterName, cohort.variantID);

            foreach(var s in cohort.strings) {
                defaults.Add (s.name, s.value);
            }
            foreach(var i in cohort.ints) {
                defaults.Add (i.name, i.value);
            }
            foreach(var f in cohort.floats) {
                defaults.Add (f.name, f.value);
            }
            foreach(var b in cohort.bools) {
                defaults.Add (b.name, b.value);
            }
            foreach(var c in cohort.colors) {
                // Colors are stored as text with alpha; for example, opaque red becomes
                // "#FF0000FF".
                defaults.Add (c.name, ColorToString (c.value));
            }

            FirebaseRemoteConfig.SetDefaults (defaults);
        }

        private void Fetch ()
        {
            JalvaTixLog.Log ("FirebaseRemoteConfigManager : Fetch : UseEditorTestCohort = " + JalvaTix.Settings.UseEditorTestCohort);

            // With the editor test cohort on, no network fetch runs and setup goes ahead at once.
            if (JalvaTix.Settings.UseEditorTestCohort) {
                readyToSetup = true;
                return;
            }

            // Settings is read, changed and written back, with developer mode following the
            // DebugFirebaseRemoteConfig option.
            var settings = FirebaseRemoteConfig.Settings;
            settings.IsDeveloperMode = JalvaTix.Settings.DebugFirebaseRemoteConfig;
            FirebaseRemoteConfig.Settings = settings;

            JalvaTixLog.Log ("FirebaseRemoteConfigManager : Begin Fetch : IsDeveloperMode = " + FirebaseRemoteConfig.Settings.IsDeveloperMode);
            // ContinueWith runs FetchComplete whether the task succeeds, faults or is canceled,
            // possibly off the main thread, so FetchComplete only logs, activates values and
            // raises a flag.
            FirebaseRemoteConfig.FetchAsync ().ContinueWith (FetchComplete);
        }

        private void FetchComplete (Task fetchTask)
        {
            // Task state only chooses a log line; the actual outcome is read from
            // Info.LastFetchStatus below.
            if (fetchTask.IsCanceled) {
                JalvaTixLog.Log ("FirebaseRemoteConfigManager : Fetch canceled.");
            } else if (fetchTask.IsFaulted) {
                JalvaTixLog.Log ("FirebaseRemoteConfigManager : Fetch encountered an error.");
            } else if (fetchTask.IsCompleted) {
                JalvaTixLog.Log ("FirebaseRemoteConfigManager : Fetch completed successfully!");
            }

            var info = FirebaseRemoteConfig.Info;
            switch (info.LastFetchStatus) {
                case LastFetchStatus.Success:
                    // Only a successful fetch is activated, so only then do fetched values replace
                    // the previous active values or defaults in GetValue.
                    FirebaseRemoteConfig.ActivateFetched ();
                    JalvaTixLog.Log (String.Format ("FirebaseRemoteConfigManager : Remote data loaded and ready (last fetch time {0}).",
                            info.FetchTime));
                    break;
                case LastFetchStatus.Failure:
                    switch (info.LastFetchFailureReason) {
                        case FetchFailureReason.Error:
                            JalvaTixLog.Log ("FirebaseRemoteConfigManager : Fetch failed for unknown reason");
                            break;
                        case FetchFailureReason.Throttled:
                            JalvaTixLog.Log ("FirebaseRemoteConfigManager : Fetch throttled until " + info.ThrottledEndTime);
                            break;
                    }
                    break;
                case LastFetchStatus.Pending:
                    JalvaTixLog.Log ("FirebaseRemoteConfigManager : Latest Fetch call still pending.");
                    break;
            }

            // Raised on every outcome, so a cohort is always built even when the fetch fails or is
            // still pending.
            readyToSetup = true;
        }

        private void SetupProperties ()
        {
            JalvaTixLog.Log ("FirebaseRemoteConfigManager : SetupProperties : UseEditorTestCohort = " + JalvaTix.Settings.UseEditorTestCohort);

            Cohort cohort;

            if (JalvaTix.Settings.UseEditorTestCohort) {

                cohort = new Cohort (JalvaTix.Settings.EditorTestCohort);

            } else {

                Cohort defaultCohort = JalvaTix.Settings.DefaultCohort;

                // Only names listed in the default cohort are read, so a remote parameter without
                // a default-cohort entry is ignored, and each list keeps the default cohort's
                // order.
                cohort = new Cohort ();
            
                ConfigValue val = FirebaseRemoteConfig.GetValue (JuicyABTestManager.CohortVariantID_ParameterName);
                cohort.variantID = val.LongValue;

                foreach(var s in defaultCohort.strings) {
                    cohort.strings.Add (new CohortSetting_String (s.name, FirebaseRemoteConfig.GetValue (s.name).StringValue));
                }
                foreach(var i in defaultCohort.ints) {
                    // Remote numbers arrive as long or double and are cast down to int and float.
                    cohort.ints.Add (new CohortSetting_Int (i.name, (int)FirebaseRemoteConfig.GetValue (i.name).LongValue));
                }
                foreach(var f in defaultCohort.floats) {
                    cohort.floats.Add (new CohortSetting_Float (f.name, (float)FirebaseRemoteConfig.GetValue (f.name).DoubleValue));
                }
                foreach(var b in defaultCohort.bools) {
                    cohort.bools.Add (new CohortSetting_Bool (b.name, FirebaseRemoteConfig.GetValue (b.name).BooleanValue));
                }
                foreach(var c in defaultCohort.colors) {
                    // A color string that fails to parse becomes white; for example, "#00FF00FF"
                    // gives opaque green.
                    cohort.colors.Add (new CohortSetting_Color (c.name, StringToColor (FirebaseRemoteConfig.GetValue (c.name).StringValue)));
                }
            }

            // The cohort is initialised before it is passed to the manager through SetCohort.
            cohort.Initialize ();
            SetCohort (cohort);
        }

        private string ColorToString (Color color)
        {
            return "#" + ColorUtility.ToHtmlStringRGBA (color);
        }

        private Color StringToColor (string colorString)
        {
            Color c;
            if (ColorUtility.TryParseHtmlString (colorString, out c)) {
                return c;
            }
            return Color.white;
        }
    }
}
