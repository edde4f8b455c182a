/*
 * The Sample scene: the SDK's sample. A camera tagged MainCamera tinted by CohortBackgroundColor,
 * a canvas with one Button per JalvaTixSample button class (each on an object named after what it
 * does), the best-score and variant-ID labels on Texts, and a turning cube. It turns on the
 * settings' UseMediationTestSuite, so the mediation-test-suite button shows here.
 */
using JalvaTixSample;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build assembles the scene in one pass. It sets the SDK setting first, then creates the camera
/// and the cube, then a canvas that holds two label Texts at fixed heights and a column of buttons.
/// AddText and AddButton each make a RectTransform child of the canvas and place it, and AddButton
/// also moves a shared y cursor down, so each call stacks its button below the last. The only link
/// between buttons is the rewarded pair, where NotifyRewarded is given the Button of ShowRewarded.
/// </summary>
public static class SampleScene
{
    public static void Build()
    {
        // This is set before any button is added below, so it already holds when their components
        // are created.
        Juicy.JalvaTix.Settings.UseMediationTestSuite = true;
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.AddComponent<Camera>();
        cam.AddComponent<CohortBackgroundColor>();

        GameObject cube = new GameObject("Cube");
        cube.AddComponent<Rotate>();

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<Canvas>();

        // Both labels sit above the button column, at 860 and 780, while the first button is at
        // 660.
        Text variant = AddText(canvas.transform, "VariantID", 860f);
        variant.gameObject.AddComponent<VariantIDLabel>();
        Text best = AddText(canvas.transform, "BestScore", 780f);
        best.gameObject.AddComponent<Button_BestScore>().textComponent = best;

        // The cursor starts at 660 and drops by 120 per button, so ShowBanner lands at 660,
        // HideBanner at 540, and the eleventh, PrivacySettings, at 660 − 10 × 120 = −540.
        float y = 660f;
        AddButton<Button_ShowBanner>(canvas.transform, "ShowBanner", ref y);
        AddButton<Button_HideBanner>(canvas.transform, "HideBanner", ref y);
        AddButton<Button_NotifyGameStart>(canvas.transform, "NotifyGameStart", ref y);
        AddButton<Button_NotifyInterstitialOpportunity>(canvas.transform, "NotifyInterstitial", ref y);
        Button_NotifyRewardedOpportunity notifyRewarded = AddButton<Button_NotifyRewardedOpportunity>(canvas.transform, "NotifyRewarded", ref y);
        // ShowRewarded is built right after NotifyRewarded. AddButton returns the
        // Button_ShowRewarded component, whose object also carries the Button that GetComponent
        // fetches here for NotifyRewarded's showRewardedButton field.
        notifyRewarded.showRewardedButton = AddButton<Button_ShowRewarded>(canvas.transform, "ShowRewarded", ref y).GetComponent<Button>();
        AddButton<Button_Reload>(canvas.transform, "Reload", ref y);
        AddButton<Button_RemoveAds>(canvas.transform, "RemoveAds", ref y);
        AddButton<Button_RestorePurchases>(canvas.transform, "RestorePurchases", ref y);
        AddButton<Button_ShowMediationTestSuite>(canvas.transform, "MediationTestSuite", ref y);
        AddButton<Button_ShowPrivacySettings>(canvas.transform, "PrivacySettings", ref y);
    }

    /// <summary>
    /// The Text fills a 900 × 70 box centred at height y. Turning raycastTarget off keeps the
    /// labels out of raycasts, so they do not catch taps.
    /// </summary>
    private static Text AddText(Transform parent, string name, float y)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(0f, y);
        rect.sizeDelta = new Vector2(900f, 70f);
        Text text = go.AddComponent<Text>();
        text.raycastTarget = false;
        return text;
    }

    /// <summary>
    /// Image and Button are added before T, so both already exist on the object when the ButtonBase
    /// subclass is attached. Returning T lets callers wire fields on it directly.
    /// </summary>
    private static T AddButton<T>(Transform parent, string name, ref float y) where T : ButtonBase
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(0f, y);
        rect.sizeDelta = new Vector2(700f, 100f);
        // The cursor is lowered only after this button has been placed, so the next call starts
        // 120 units further down.
        y -= 120f;
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        return go.AddComponent<T>();
    }
}
