/*
 * When a cohort is set, reads its "diffstring" value and, only if it splits into exactly four
 * '|'-separated fields, passes it to DifficultyHolder.ParseString and fires invokeOnChange.
 */
using UnityEngine;
using Juicy;

public class Cohort_ManageDiff : CohortBehaviour
{
    public UnityEvent_Base invokeOnChange;
    public string testString;

    protected override void OnCohortSet(Cohort cohort)
    {
        var diffstring = cohort.GetString("diffstring");
        if (diffstring.Split('|').Length == 4)
        {
            Debug.Log("String passed to DiffHolder");
            DifficultyHolder.ParseString(diffstring);
            invokeOnChange.Invoke();
        }
        
    }
}
