/*
 * Chooses one of five mesh arrays by the cohort integer stored under remoteName and assigns it to
 * raycasterToModify.meshList.
 */
using UnityEngine;
using Juicy;

public class Cohort_MeshList : CohortBehaviour
{
    public string remoteName;

    public Raycaster raycasterToModify;
    public Mesh[] meshList0;
    public Mesh[] meshList1;
    public Mesh[] meshList2;
    public Mesh[] meshList3;
    public Mesh[] meshList4;

    protected override void OnCohortSet(Cohort cohort)
    {
        switch (cohort.GetInt(remoteName))
        {
            case 0:
                raycasterToModify.meshList = meshList0;
                break;
            case 1:
                raycasterToModify.meshList = meshList1;
                break;
            case 2:
                raycasterToModify.meshList = meshList2;
                break;
            case 3:
                raycasterToModify.meshList = meshList3;
                break;
            case 4:
                raycasterToModify.meshList = meshList4;
                break;
            // Out-of-range values such as 7 or -1 reuse meshList0, so every path assigns one of
            // the five arrays.
            default:
                raycasterToModify.meshList = meshList0;
                break;
        }

    }
}
