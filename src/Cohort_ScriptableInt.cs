/*
 * Copies the cohort int named intName into variableIntToSet's runtimeValue field, then fires
 * invokeOnChange; writing the field skips the variable's listeners.
 */
using UnityEngine;
using Juicy;

public class Cohort_ScriptableInt : CohortBehaviour
{
    public Variable_Int variableIntToSet;

    public string intName;
    public UnityEvent_Base invokeOnChange;

    protected override void OnCohortSet(Cohort cohort)
    {
        variableIntToSet.runtimeValue = cohort.GetInt(intName);
        invokeOnChange.Invoke();
    }
}
