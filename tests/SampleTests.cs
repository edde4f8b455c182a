/*
 * Boots the Sample scene, presses its buttons and checks the log: each button reaches the ads,
 * store, consent or game-start calls. ShowRewarded can only be pressed while an ad is ready, and
 * Reload rebuilds the scene but keeps the one SDK object. The labels, camera colour and cube
 * follow the SDK.
 */
using System.Linq;
using Juicy;
using UnityEngine;
using Xunit;

public class SampleTests
{
    static void Boot(string remoteConfig = "{}")
    {
        Play.Boot(remoteConfig, scene: "Sample");
        Assert.Equal("Sample", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BannerGameStartInterstitialAndRestoreButtonsReachTheSdk()
    {
        Boot();
        Play.Press("ShowBanner");
        Play.Press("HideBanner");
        Play.Press("NotifyGameStart");
        Play.Press("NotifyInterstitial");
        Play.Press("RestorePurchases");
        var log = Play.Log.ToString();
        Assert.Contains("Ads: banner shown", log);
        Assert.Contains("Ads: banner hidden", log);
        Assert.Contains("GameStart : level = -1", log);
        Assert.Contains("Ads: interstitial shown", log);
        Assert.Contains("Store: restore found no purchases", log);
    }

    [Fact]
    public void ShowRewardedIsInteractableOnlyWhileAnAdIsReady()
    {
        Boot();
        // Online, NotifyRewarded makes an ad ready and ShowRewarded plays it to success; offline
        // the same press leaves the button disabled.
        Assert.Equal("ShowRewarded is not interactable", Program.Press("ShowRewarded"));
        Play.Press("NotifyRewarded");
        Play.Press("ShowRewarded");
        Assert.Contains("OnRewardedEnd : success = True", Play.Log.ToString());
        Program.Execute("offline");
        Play.Press("NotifyRewarded");
        Assert.Equal("ShowRewarded is not interactable", Program.Press("ShowRewarded"));
    }

    [Fact]
    public void ReloadRebuildsTheSceneAndKeepsTheSdkObject()
    {
        Boot("{\"CohortVariantID\": 4}");
        var sdk = Object.FindObjectOfType<JuicyABTestManager>();
        var label = Object.FindObjectOfType<JalvaTixSample.VariantIDLabel>();
        // Reload destroys the old label and builds a new one, which again shows variant 4, while
        // the same single JuicyABTestManager stays.
        Play.Press("Reload");
        Assert.True(label == null);
        Assert.Same(sdk, Object.FindObjectOfType<JuicyABTestManager>());
        Assert.Single(Object.FindObjectsOfType<JuicyABTestManager>());
        Assert.Equal("AB Test Variant ID = 4", Play.Text("VariantID"));
    }

    [Fact]
    public void TheMediationAndPrivacyButtonsFollowTheSettingsAndConsent()
    {
        Boot();
        Play.Press("MediationTestSuite");
        Play.Press("PrivacySettings");
        Assert.Contains("Ads: mediation test suite open", Play.Log.ToString());
        Assert.Contains("Consent: privacy settings open", Play.Log.ToString());
    }

    [Fact]
    public void TheLabelsCameraAndCubeFollowTheSdk()
    {
        Boot("{\"CohortVariantID\": 3, \"Background\": \"#00FF00FF\"}");
        JalvaTix.NotifyGameEnd(120, true, 1);
        // The labels update during this short wait after the game end is reported.
        Play.Wait(0.1f);
        Assert.Equal("Best Score = 120", Play.Text("BestScore"));
        Assert.Equal("AB Test Variant ID = 3", Play.Text("VariantID"));
        Assert.Equal(Color.green, Camera.main.backgroundColor);

        var cube = Object.FindObjectOfType<JalvaTixSample.Rotate>();
        var before = cube.transform.rotation;
        Play.Wait(1);
        float turned = Quaternion.Angle(before, cube.transform.rotation);
        // In one second the cube turns about rotateSpeed degrees; the 2-degree margin allows for
        // frame timing.
        Assert.InRange(turned, cube.rotateSpeed - 2, cube.rotateSpeed + 2);
    }
}
