/*
 * Runs levels to the end screen and works the settings pop-up through Play. It checks the chest
 * ending's coins, which end-screen buttons show under the remote config and runtime variables, and
 * what a delivered remove-ads purchase changes. EndBossLevel stores level 2, which has a single
 * part, so one won part and the finishing ball reach the end screen.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using A = GameAssets;

public class EndScreenAndSettingsTests
{
    static void EndBossLevel(string remoteConfig = "{}")
    {
        Play.Boot(remoteConfig, () => A.playerLevel.runtimeValue = 2);
        Play.WinPart();
        Play.ThrowFinishingBall();
    }

    [Fact]
    public void TheChestEndingCollectsTheFallingBallsAndTurnsThemIntoCoins()
    {
        Play.Boot("{\"chestending\": true}", () => A.playerLevel.runtimeValue = 2);
        Play.WinPart();
        // This tap throws the finishing ball; with chestending the balls then fall into the chest,
        // and the counter is still rising after 0.9 s.
        Play.Tap();
        Play.Wait(0.2f);
        Assert.True(PlayerClick.instance.chestObject.activeSelf);
        Assert.True(Play.Shows("ChestText"));
        Play.Wait(0.7f);
        int early = A.chestBallCounter.runtimeValue;
        Assert.Equal(early + " balls in the chest", Play.Text("ChestText"));
        Play.Wait(2.5f);
        Assert.InRange(early, 1, A.chestBallCounter.runtimeValue - 1);

        Assert.True(Play.Open(GameScene.end));
        // The chest adds 19 coins to the 1 a finished level gives, and the save string already
        // holds the total of 20.
        Assert.Equal("+19 coins", Play.Text("ChestCoins"));
        Assert.Equal(1 + 19, A.coins.runtimeValue);
        Assert.Contains("coins:20", PlayerPrefs.GetString("STO"));
        // Next stays blocked until the x3 offer appears about 1.5 s later.
        Assert.Equal("Next is not interactable", Program.Press("Next"));
        Play.Wait(1.5f);
        Assert.Equal("x3: " + 3 * A.chestBallCounter.runtimeValue, Play.Text("ChestX3"));
        Play.Press("Next");

        // A fresh boot without chestending shows neither chest label and earns only the level's
        // single coin.
        EndBossLevel();
        Assert.Null(Play.Text("ChestCoins"));
        Assert.Null(Play.Text("ChestX3"));
        Assert.Equal(1, A.coins.runtimeValue);
    }

    [Fact]
    public void TheSettingsPopUpDeploysItsButtonsWhichReachTheStoreAndConsent()
    {
        Play.Boot();
        var popup = Object.FindObjectOfType<UI_Element_PopUp>();
        Assert.False(Play.Shows("Ranking"));
        Play.Press("Settings");
        // Settings toggles the pop-up: deployed, the group spacing is maxR; folded, it is minR and
        // the buttons cannot be pressed.
        Assert.Equal(popup.maxR, popup.vertGroup.spacing);
        Play.Press("RestorePurchases");
        Play.Press("RemoveAds");
        Play.Press("Privacy");
        Assert.Contains("Store: restore found no purchases", Play.Log.ToString());
        Assert.Contains("Store: remove ads purchase failed", Play.Log.ToString());
        Assert.Contains("Consent: privacy settings open", Play.Log.ToString());
        Assert.True(Play.Shows("RemoveAds"));

        Play.Press("Settings");
        Assert.Equal(popup.minR, popup.vertGroup.spacing);
        Assert.Equal("RemoveAds is not interactable", Program.Press("RemoveAds"));
        Play.Press("Settings");
        // A tap off the pop-up folds it back as well.
        Play.Tap();
        Assert.Equal(popup.minR, popup.vertGroup.spacing);
        Assert.False(popup.isDeploy);
    }

    [Fact]
    public void TheEndScreenShowsItsButtonsAsTheirVariablesSay()
    {
        EndBossLevel();
        Assert.True(Play.Shows("EndTitle"));
        Assert.False(Play.Shows("EndRemoveAds"));
        Assert.True(Play.Shows("Shapes"));

        Play.Boot("{\"shapelist\": false}", () => A.playerLevel.runtimeValue = 2);
        A.displayBuyNoAd.runtimeValue = true;
        Play.WinPart();
        Play.ThrowFinishingBall();
        Assert.False(Play.Shows("EndTitle"));
        Assert.True(Play.Shows("EndRemoveAds"));
        Assert.False(Play.Shows("Shapes"));
    }

    [Fact]
    public void ADeliveredRemoveAdsPurchaseRemovesItsButtonAndStopsInterstitials()
    {
        Play.Boot(saved: () => A.playerLevel.runtimeValue = 3);
        // Reflection calls the non-public handler directly. Afterwards RemoveAds is gone from the
        // screen, not just disabled. A won part then skips its interstitial, unlike the same
        // level-3 run in GameOverTests, which shows one.
        typeof(Juicy.JalvaTix).GetMethod("OnRemoveAdsDelivered", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        Play.Wait(0.1f);
        Assert.Equal("no such object: RemoveAds", Program.Press("RemoveAds"));
        Play.WinPart();
        Play.ThrowFinishingBall();
        Assert.Equal(1, A.gamesCounter.runtimeValue);
        Assert.Equal(0, Play.Count("Ads: interstitial shown"));
        Assert.Equal(1, Play.Count("Ads: interstitial skipped"));
    }
}
