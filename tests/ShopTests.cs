/*
 * Drives the menus, shop, shape list and end screen with the Play and Program helpers, then checks
 * prices, coins, unlocks and pop-ups in the GameAssets variables and on screen. Play.Boot takes a
 * remote config JSON and a callback that seeds saved values, and keepSaves carries the earlier
 * save over. EndBossLevel plays one level through to its end screen, which the shop and pop-up
 * tests start from.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using A = GameAssets;

public class ShopTests
{
    /// <summary>
    /// FindObjectsOfType skips inactive objects, so a badge that is switched off counts as not
    /// showing.
    /// </summary>
    static bool Showing(string image) => Object.FindObjectsOfType<Image>().Any(i => i.name == image);

    static void EndBossLevel(int level, string remoteConfig = "{}", int coins = 0)
    {
        Play.Boot(remoteConfig, () => { A.playerLevel.runtimeValue = level; A.coins.runtimeValue = coins; });
        Play.WinPart();
        Play.ThrowFinishingBall();
        Assert.True(Play.Open(GameScene.end));
    }

    [Fact]
    public void CoinsLowerALockedSkinsPriceUntilItUnlocksThenItIsSelectedAndBackGoesToTheEndScreen()
    {
        // The game starts with 1 coin and the shop then shows 2, so finishing the level added one.
        // Each press on skin 1 moves one coin into it: price and coins go from 2 and 2 to 1 and 1,
        // then to 0 and 0. Only the third press, on the now free skin, selects it.
        EndBossLevel(2, coins: 1);
        Assert.True(Showing("NewEnd"));
        Play.Press("EndShop");
        Assert.True(Play.Open(GameScene.shop));
        Assert.Equal(5, Object.FindObjectsOfType<UI_Button_Skin>().Length);
        Assert.Equal("2", Play.Text("ShopCoins"));

        Play.Press("Skin(Clone)", 1);
        Assert.Equal(1, A.skinPrices[1].runtimeValue);
        Assert.Equal("1", Play.Text("ShopCoins"));
        Play.Press("Skin(Clone)", 1);
        Assert.Equal(0, A.skinPrices[1].runtimeValue);
        Assert.Equal(0, A.coins.runtimeValue);
        Assert.Equal(0, A.skinChoice.runtimeValue);
        Play.Press("Skin(Clone)", 1);
        Assert.Equal(1, A.skinChoice.runtimeValue);

        Play.Press("ShopBack");
        Assert.True(Play.Open(GameScene.end));
        // With no coins left, the end screen's new badge is gone.
        Assert.False(Showing("NewEnd"));
        Play.Press("Next");
        Play.Wait(4);
        Assert.Contains(Object.FindObjectsOfType<PlayerSphereScript>(), b => b.name == "Ball_Stripes(Clone)");
    }

    [Fact]
    public void PressingALockedSkinWithNoCoinsChangesNothing()
    {
        Play.Boot();
        Play.Press("Shop");
        Play.Press("Skin(Clone)", 1);
        Assert.Equal(2, A.skinPrices[1].runtimeValue);
        Assert.Equal(0, A.skinChoice.runtimeValue);
        Assert.Equal("0", Play.Text("ShopCoins"));
        Play.Press("ShopBack");
        Assert.True(Play.Open(GameScene.menu));
    }

    [Fact]
    public void TheDailyRewardedBallUnlocksTheFirstSkinForSaleOncePerDay()
    {
        Play.Boot();
        Play.Press("Shop");
        // The expected text holds a literal backslash followed by n, not a line break.
        Assert.Equal("Watch an ad,\\n GET 1 NEW BALL!", Play.Text("RewardedBallLabel"));
        Play.Press("RewardedBall");
        Assert.Equal(0, A.skinPrices[1].runtimeValue);
        Assert.Equal(3, A.skinPrices[2].runtimeValue);
        Assert.Equal("NEXT REWARD AVAILABLE TOMORROW!", Play.Text("RewardedBallLabel"));
        // Program.Press returns a reason string instead of pressing when the button can't take
        // input.
        Assert.Equal("RewardedBall is not interactable", Program.Press("RewardedBall"));

        Program.Execute("offline");
        Play.Press("ShopBack");
        Play.Press("Shop");
        Assert.Equal("CONNECTION ERROR", Play.Text("RewardedBallLabel"));

        // With the hidden special skin ahead of the skins for sale, the reward still refreshes its own skin's button.
        Play.Boot("{\"specialskin\": false}", () => { var s = A.skins.listOfAllSkins; (s[1], s[4]) = (s[4], s[1]); });
        Play.Press("Shop");
        Play.Press("RewardedBall");
        // After the swap the list runs skin 0, then the special skin, then the skin priced by
        // skinPrices[2]. That skin is therefore the first for sale, and its button's counter must
        // switch off.
        Assert.False(Object.FindObjectsOfType<UI_Button_Skin>().Single(b => b.relatedSkin.relatedVar == A.skinPrices[2]).counterText.enabled);
    }

    [Fact]
    public void TheSpecialSkinOpensTheInstagramPopUpWhoseRewardIsSaved()
    {
        Play.Boot();
        Play.Press("Shop");
        Play.Press("Skin(Clone)", 4);
        Assert.True(Play.Shows("Insta"));
        Play.Press("InstaClose");
        Assert.False(Play.Shows("Insta"));

        Play.Press("Skin(Clone)", 4);
        Play.Press("Insta");
        Assert.Contains("OpenURL: https://www.instagram.com/", Play.Log.ToString());
        // Following the link sets rewardSkin to 0 and writes it to the save string, and from then
        // on the skin no longer raises the pop-up.
        Assert.Equal(0, A.rewardSkin.runtimeValue);
        Assert.Contains("rewardSkin:0", PlayerPrefs.GetString("STO"));
        Assert.False(Play.Shows("Insta"));
        Play.Press("Skin(Clone)", 4);
        Assert.False(Play.Shows("Insta"));
    }

    [Fact]
    public void TheInstagramPopUpOpensAtItsLevelEndsOnlyWithItsFlag()
    {
        EndBossLevel(5);
        Assert.True(Play.Shows("Insta"));
        // The same level end with instapopup off in the remote config shows no pop-up.
        EndBossLevel(5, "{\"instapopup\": false}");
        Assert.False(Play.Shows("Insta"));
    }

    [Fact]
    public void TheNewBadgeFollowsTheCoinsAndTheX4CostIsAppliedOnceAndSaved()
    {
        Play.Boot();
        Assert.False(Showing("NewMenu"));
        Play.Boot(saved: () => A.coins.runtimeValue = 2);
        Assert.True(Showing("NewMenu"));

        Play.Boot("{\"x4cost\": true}");
        // x4cost multiplies each price by four: skin 1's price of 2 becomes 8, and skin 2's price
        // of 3 becomes 12.
        Assert.Equal(new[] { 0, 8, 12, 20 }, A.skinPrices.Select(p => p.runtimeValue));
        Assert.Contains("hasBeenx4costed:t", PlayerPrefs.GetString("STO"));
        // A second boot that keeps the save sees hasBeenx4costed and does not multiply again.
        Play.Boot("{\"x4cost\": true}", keepSaves: true);
        Assert.Equal(new[] { 0, 8, 12, 20 }, A.skinPrices.Select(p => p.runtimeValue));
    }

    [Fact]
    public void EachLevelEndUnlocksTheNextShapeWhichTheShapeListMarksNewAndScrolls()
    {
        EndBossLevel(2);
        Play.Press("Shapes");
        Assert.True(Play.Open(GameScene.shapes));
        var buttons = Object.FindObjectsOfType<UI_Button_Shape>();
        Assert.Equal(4, buttons.Length);
        Assert.Equal(new[] { true, true, false, false }, buttons.Select(b => b.skinSprite.enabled));
        // After level 2, the first two shapes are unlocked and only the second carries the new
        // label.
        Assert.Equal(new[] { false, true, false, false }, buttons.Select(b => b.newText.enabled));

        var content = Object.FindObjectOfType<UI_ShapeList>().scrollableList.content;
        // Dragging from y 700 to 1300 scrolls the list and lifts its content above its resting
        // position.
        Program.Drag(new Vector2(540, 700), new Vector2(540, 1300));
        Assert.True(content.anchoredPosition.y > 0);

        Play.Press("ShapesBack");
        A.playerLevel.runtimeValue = 5;
        Play.Press("Next");
        Play.Wait(4);
        Play.WinPart();
        Play.ThrowFinishingBall();
        Assert.True(Play.Open(GameScene.end));
        // The level 5 end unlocks the third shape as well.
        Assert.Equal(new[] { true, true, true, false }, A.shapeUnlocks.Select(u => u.runtimeValue));
        Play.Press("Shapes");
    }
}
