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
    public void BannerGameStartAndInterstitialButtonsReachTheSdk()
    {
        Boot();
        Play.Press("ShowBanner");
        Play.Press("HideBanner");
        Play.Press("NotifyGameStart");
        Play.Press("NotifyInterstitial");
        var log = Play.Log.ToString();
        Assert.Contains("Ads: banner shown", log);
        Assert.Contains("Ads: banner hidden", log);
        Assert.Contains("GameStart : level = -1", log);
        Assert.Contains("Ads: interstitial shown", log);
    }

    [Fact]
    public void ShowRewardedIsInteractableOnlyWhileAnAdIsReady()
    {
        Boot();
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
        Play.Press("Reload");
        Assert.Same(sdk, Object.FindObjectOfType<JuicyABTestManager>());
        Assert.Single(Object.FindObjectsOfType<JuicyABTestManager>());
        Assert.Equal("AB Test Variant ID = 4", Play.Text("VariantID"));
        Play.Press("NotifyGameStart");
        Assert.Contains("GameStart : level = -1", Play.Log.ToString());
    }

    [Fact]
    public void TheStoreAnswersUnpaidAndRestoresNothing()
    {
        Boot();
        Play.Press("RemoveAds");
        Assert.Contains("Store: remove ads purchase failed", Play.Log.ToString());
        Assert.True(Play.Shows("RemoveAds"));
        Play.Press("RestorePurchases");
        Assert.Contains("Store: restore found no purchases", Play.Log.ToString());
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
        JalvaTix.NotifyGameEnd(80, false, 2);
        Play.Wait(0.1f);
        Assert.Equal("Best Score = 120", Play.Text("BestScore"));
        Assert.Equal("AB Test Variant ID = 3", Play.Text("VariantID"));
        Assert.Equal(Color.green, Camera.main.backgroundColor);

        var cube = Object.FindObjectOfType<JalvaTixSample.Rotate>();
        var before = cube.transform.rotation;
        Play.Wait(1);
        float turned = Quaternion.Angle(before, cube.transform.rotation);
        Assert.InRange(turned, cube.rotateSpeed - 2, cube.rotateSpeed + 2);
    }
}
