/*
 * Runs out of balls and drives the game-over screen. Ok plays a rewarded video and continues with
 * extra balls, while No appears after a second and fails the level. The ring running out also
 * fails the level, and offline only Retry shows. Also checks Skip and interstitials.
 */
using UnityEngine;
using Xunit;
using A = GameAssets;

public class GameOverTests
{
    const string OneBall = "{\"diffstring\": \"nbball:1|||\"}";

    static void RunOutOfBalls(bool online = true)
    {
        // The only ball is spent with no effect; the loop then steps up to 300 frames until the
        // game-over screen opens.
        Play.Boot(OneBall, () => A.playerLevel.runtimeValue = 3);
        // Going offline before the throw leaves no rewarded ad, so the screen offers only Retry.
        if (!online) Program.Execute("offline");
        Play.ThrowWithoutEffect();
        for (int i = 0; i < 300 && !Play.Open(GameScene.gameOver); i++) EngineHost.Step();
        Assert.True(Play.Open(GameScene.gameOver));
    }

    [Fact]
    public void RunningOutOfBallsOffersAContinueThatAddsBallsAfterARewardedAd()
    {
        RunOutOfBalls();
        Assert.True(Play.Shows("Ok"));
        Assert.False(Play.Shows("No"));
        Play.Wait(1.1f);
        Assert.True(Play.Shows("No"));
        Play.Wait(1);
        var ring = GameScene.gameOver.GetComponentInChildren<UI_GameOverRoutine>().gameOverFill.fillAmount;
        // About 2.1 s in, the ring has drained to between 0.75 and 0.8 of full.
        Assert.InRange(ring, 0.75f, 0.8f);

        Play.Press("Ok");
        Assert.Contains("rewarded video played to the end", Play.Log.ToString());
        Assert.True(Play.Open(GameScene.game));
        Assert.Equal(PlayerClick.instance.additionalBalls, A.ballCounter.runtimeValue);
        Play.ThrowWithoutEffect();
        Assert.Equal(PlayerClick.instance.additionalBalls - 1, A.ballCounter.runtimeValue);
    }

    [Fact]
    public void NoReportsAFailureOnceAndRestartsTheLevelAtItsFirstPart()
    {
        // With two balls, the first throw wins level 1's first part and the finishing ball builds
        // the second. So gamesCounter is 1 before the last ball is wasted.
        Play.Boot("{\"diffstring\": \"nbball:2|||\"}");
        Play.Tap();
        Play.Wait(2);
        Play.ThrowFinishingBall();
        Assert.Equal(1, A.gamesCounter.runtimeValue);
        Play.ThrowWithoutEffect();
        Play.Wait(2);
        Play.Press("No");
        Play.Wait(6);

        Assert.Equal(1, Play.Count("success = False"));
        Assert.True(Play.Open(GameScene.menu));
        // Failing resets the run: gamesCounter goes back to 0, both balls are restored, and every
        // ball of the shape is in colour 0.
        Assert.Equal(0, A.gamesCounter.runtimeValue);
        Assert.Equal(2, A.ballCounter.runtimeValue);
        Assert.All(Play.Balls, b => Assert.Equal(0, b.color));
    }

    [Fact]
    public void TheRingRunningOutEndsTheRunAsAFailure()
    {
        RunOutOfBalls();
        Play.Wait(7);
        Assert.Equal(1, Play.Count("success = False"));
        Assert.True(Play.Open(GameScene.menu));
    }

    [Fact]
    public void OfflineOnlyRetryShowsAndItRestartsTheLevel()
    {
        RunOutOfBalls(online: false);
        Assert.True(Play.Shows("Retry"));
        Assert.False(Play.Shows("Ok"));
        Play.Wait(2);
        Assert.False(Play.Shows("No"));
        Play.Press("Retry");
        Assert.True(Play.Open(GameScene.menu));
        Assert.Equal(1, Play.Count("success = False"));
    }

    [Fact]
    public void TheSkipButtonAppearsAfterTenSecondsAndARewardedAdWinsThePartThenTheLevelEnds()
    {
        Play.Boot(saved: () => A.playerLevel.runtimeValue = 3);
        Play.ThrowWithoutEffect();
        // Skip is still hidden at 8 s and shown by 10 s; its rewarded ad makes the shape fall and
        // brings the finishing ball.
        Play.Wait(8);
        Assert.False(Play.Shows("Skip"));
        Play.Wait(2);
        Play.Press("Skip");
        Play.Wait(2);
        Assert.True(PlayerClick.instance.shouldFall);
        Assert.Contains(Object.FindObjectsOfType<PlayerSphereScript>(), b => b.finishBallGameObject.activeSelf);
        Play.ThrowFinishingBall();
        Play.Wait(2);
        Assert.True(Play.Open(GameScene.end));
        Assert.Equal(4, A.playerLevel.runtimeValue);
    }

    [Fact]
    public void InterstitialOpportunitiesAtPartAndLevelChangesReachTheAds()
    {
        Play.Boot(saved: () => A.playerLevel.runtimeValue = 3);
        Play.WinPart();
        Play.ThrowFinishingBall();
        Assert.Equal(1, A.gamesCounter.runtimeValue);
        Assert.Equal(1, Play.Count("Ads: interstitial shown"));

        Play.Boot(saved: () => A.playerLevel.runtimeValue = 2);
        Play.WinPart();
        Play.ThrowFinishingBall();
        Assert.True(Play.Open(GameScene.end));
        // Each Boot starts a new log, so this count covers only the boss level's end.
        Assert.Equal(1, Play.Count("Ads: interstitial shown"));
    }
}
