/*
 * Copies the cohort bool named boolName into variableBoolToSet's runtimeValue field, then fires
 * invokeOnChange; writing the field skips the variable's listeners.
 */
using UnityEngine;
using Juicy;

public class Cohort_ScriptableBool : CohortBehaviour
{
    public Variable_Bool variableBoolToSet;

    public string boolName;
    public UnityEvent_Base invokeOnChange;

    protected override void OnCohortSet(Cohort cohort)
    {
        variableBoolToSet.runtimeValue = cohort.GetBool(boolName);
        invokeOnChange.Invoke();
    }
}
