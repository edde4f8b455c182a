/*
 * The Loading scene (build index 0): the SDK object, kept across loads by JuicyABTestManager, and
 * a LoadSceneWhenCohortSet that loads the start's scene (Game or Sample) once the cohort is set.
 */
using Juicy;
using UnityEngine;

public static class LoadingScene
{
    public static void Build(string nextScene)
    {
        GameObject sdk = new GameObject("JalvaTix");
        sdk.AddComponent<global::DraneVan.FirebaseRemoteConfigManager>();
        sdk.AddComponent<JuicyABTestManager>();
        sdk.AddComponent<Juicy.DraneVan.AnalyticsStandIn>();

        GameObject loader = new GameObject("LoadSceneWhenCohortSet");
        loader.AddComponent<LoadSceneWhenCohortSet>().sceneName = nextScene;
    }
}
