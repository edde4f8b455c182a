/*
 * Plays the Game scene through Play and checks the main loop: the first shape, starting by tap or
 * Play, and turning the shape by dragging. It also covers a throw's flood fill and score, winning
 * parts and the boss level, and saved progress across a restart. ThrowBalls finds the balls
 * waiting to be thrown.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using A = GameAssets;

public class GameTests
{
    static PlayerSphereScript[] ThrowBalls => Object.FindObjectsOfType<PlayerSphereScript>();

    [Fact]
    public void LaunchBuildsTheFirstPartBehindTheLoadingOverlayThenShowsTheMenu()
    {
        Play.Boot();
        Assert.Empty(Object.FindObjectsOfType<UI_LoadingScreen>());
        Assert.True(Play.Open(GameScene.menu));
        Assert.Equal("Level 1", Play.Text("MenuLevel"));
        var vertices = A.sphereMesh.vertices.Distinct().ToList();
        Assert.Equal(vertices.Count, Play.Balls.Count);
        // One ball stands at each distinct vertex of the sphere mesh; duplicate vertices add no
        // ball.
        Assert.All(Play.Balls, b => Assert.Contains(b.transform.position, vertices));
    }

    [Fact]
    public void ATapOffTheUiStartsTheGameOnceAndADragTurnsTheShapeWithoutThrowing()
    {
        Play.Boot(saved: () => A.playerLevel.runtimeValue = 3);
        // The test expects this point to fall on the UI, so the menu stays open, unlike the centre
        // tap below.
        Program.Tap(new Vector2(240, 160));
        Assert.True(Play.Open(GameScene.menu));
        Play.Tap();
        Assert.True(Play.Open(GameScene.game));
        Assert.False(Play.Open(GameScene.menu));
        Assert.Contains("GameStart : level = 10", Play.Log.ToString());

        var rotation = Raycaster.instance.shapeParent.rotation;
        int balls = A.ballCounter.runtimeValue;
        Program.Drag(Play.Centre, Play.Centre + new Vector2(300, 0));
        Play.Wait(1);
        Assert.NotEqual(rotation, Raycaster.instance.shapeParent.rotation);
        Assert.Equal(balls, A.ballCounter.runtimeValue);

        Play.Wait(10);
        Assert.True(Play.Shows("Skip"));
        // With Skip on screen, neither this tap nor the centre tap logs another GameStart, since a
        // run starts once.
        Program.Tap(new Vector2(900, 140));
        Play.Tap();
        Assert.Equal(1, Play.Count("GameStart : level"));

        // Starting with the Play button counts as the start, so the tap that follows logs no
        // second GameStart.
        Play.Boot();
        Play.Press("Play");
        Assert.True(Play.Open(GameScene.game));
        Play.Tap();
        Assert.Equal(1, Play.Count("GameStart : level"));
    }

    [Fact]
    public void AThrowFloodsTheConnectedAreaOfTheHitColourAndScoresIt()
    {
        Play.Boot(saved: () => A.playerLevel.runtimeValue = 3);
        Assert.True(Play.Balls.Select(b => b.color).Distinct().Count() > 1);
        Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(Play.Centre), out var hit, 15f, 1 << A.BallLayer));
        int old = hit.collider.GetComponent<UnitScript>().color;
        // Takes the next material index, wrapping round. With 3 materials and an old colour of 2
        // the throw gets (2 + 1) % 3 = 0, which differs from the hit ball whenever there are at
        // least two materials.
        int thrown = (old + 1) % Raycaster.instance.GetListOfMaterials().Length;
        PlayerClick.instance.colorOfThrowBall = thrown;
        var before = Play.Balls.Select(b => b.color).ToArray();

        Play.Tap();
        Play.Wait(2);

        // The changed balls must be exactly the hit ball's connected area. Each had the old colour
        // and now wears the thrown material, and every neighbour either changed too or never had
        // the old colour.
        var changed = Enumerable.Range(0, before.Length).Where(i => Play.Balls[i].color != before[i]).ToList();
        Assert.NotEmpty(changed);
        Assert.All(changed, i => Assert.Equal(old, before[i]));
        Assert.All(changed, i => Assert.Equal(Raycaster.instance.GetListOfMaterials()[thrown].name, Play.Material(Play.Balls[i])));
        foreach (var i in changed)
            foreach (var neighbour in Play.Balls[i].listOfAdjacentUnit)
                Assert.True(changed.Contains(Play.Balls.IndexOf(neighbour)) || before[Play.Balls.IndexOf(neighbour)] != old);
        Assert.Equal("Score " + changed.Count, Play.Text("Score"));
        Assert.Equal("19 balls", Play.Text("BallsLeft"));
        int most = Play.Balls.GroupBy(b => b.color).Max(g => g.Count());
        // Percent is the largest colour group's share, rounded: 260 of 400 balls gives 65%.
        Assert.Equal(Mathf.RoundToInt(100f * most / Play.Balls.Count) + "%", Play.Text("Percent"));
        Assert.Equal(2, ThrowBalls.Length);
    }

    [Fact]
    public void WinningAPartBringsTheFinishingBallThenSuccessAndBuildsTheNextPart()
    {
        Play.Boot();
        Play.Tap();
        Play.Wait(2);
        // Level 1's first part turns one colour after a single throw, which brings FinishText and
        // the finishing ball.
        Assert.Equal("100%", Play.Text("Percent"));
        Assert.True(Play.Shows("FinishText"));
        Assert.Contains(ThrowBalls, b => b.finishBallGameObject.activeSelf);

        Play.Tap();
        Play.Wait(1.5f);
        Assert.Equal("Success!", Play.Text("Victory"));
        Assert.True(Play.Balls.Count(b => b.transform.position.y < -1) > Play.Balls.Count / 2);

        Play.Wait(4);
        Assert.Equal(1, A.gamesCounter.runtimeValue);
        var dots = Object.FindObjectOfType<UI_LevelCounter>().listOfLevelImages;
        Assert.Equal(new[] { Color.green, Color.green, Color.grey }, dots.Select(d => d.color));
        Assert.Equal(400, Play.Balls.Count(b => b.gameObject.activeInHierarchy));
        Assert.True(Play.Balls.Select(Play.Material).Distinct().Count() > 1);
        Assert.False(Play.Shows("FinishText"));
    }

    [Fact]
    public void TheBossLevelsLastPartBringsVictoryAndTheEndScreenThenNextBuildsTheNextLevel()
    {
        Play.Boot(saved: () => A.playerLevel.runtimeValue = 2);
        // Stored level 2 is the boss level: one part, the boss tutorial and only bossScheme
        // materials.
        Assert.Equal(1, A.nbOfLevelParts.runtimeValue);
        Assert.True(Play.Shows("BossTutoText"));
        var boss = A.bossScheme.materialColors.Select(m => m.name).ToList();
        Assert.All(Play.Balls, b => Assert.Contains(Play.Material(b), boss));

        Play.WinPart();
        Play.Tap();
        Play.Wait(1.5f);
        Assert.Equal("Victory!", Play.Text("Victory"));
        // The doubled backslash puts a literal backslash-n in the expected text; 19 balls left
        // give 19000 points.
        Assert.Equal("19 Balls left\\n +19000 Points!", Play.Text("BallsBonus"));

        Play.Wait(4);
        Assert.True(Play.Open(GameScene.end));
        Assert.Equal(1, A.coins.runtimeValue);
        Assert.Equal(3, A.playerLevel.runtimeValue);
        // The stored level is saved at once; the menu shows the stored level plus one, so 3 reads
        // Level 4.
        Assert.Contains("level:3", PlayerPrefs.GetString("STO"));

        Play.Press("Next");
        Play.Wait(4);
        Assert.True(Play.Open(GameScene.menu));
        Assert.Equal("Level 4", Play.Text("MenuLevel"));
        Assert.Equal(3, A.nbOfLevelParts.runtimeValue);
        Assert.True(Play.Shows("TutoText"));
        Assert.DoesNotContain(Play.Balls, b => boss.Contains(Play.Material(b)));
    }

    [Fact]
    public void ProgressIsAsSavedAfterARestart()
    {
        // skinChoice 2 makes the ball to be thrown a Ball_Stars clone.
        Play.Boot(saved: () => { A.playerLevel.runtimeValue = 2; A.coins.runtimeValue = 3; A.skinChoice.runtimeValue = 2; });
        Assert.Equal("Ball_Stars(Clone)", ThrowBalls.Single(b => b.finishBallGameObject != null && b.name.StartsWith("Ball_")).name);
        Play.WinPart();
        Play.ThrowFinishingBall();

        // keepSaves reuses the save folder, so the level, the coins (3 + 1) and the skin survive
        // the restart.
        Play.Boot(keepSaves: true);
        Assert.Equal(3, A.playerLevel.runtimeValue);
        Assert.Equal(4, A.coins.runtimeValue);
        Assert.Equal(2, A.skinChoice.runtimeValue);
        Assert.Equal("Level 4", Play.Text("MenuLevel"));
    }

    [Fact]
    public void ATapThatMissesTheShapeThrowsNothing()
    {
        Play.Boot();
        // A tap that misses the shape still opens the game, but no ball is spent and no raycast is
        // logged.
        Program.Tap(new Vector2(60, 1800));
        Assert.True(Play.Open(GameScene.game));
        Assert.Equal(20, A.ballCounter.runtimeValue);
        Assert.DoesNotContain("Raycast :", Play.Log.ToString());
    }

    [Fact]
    public void TheLastBallBringsNoNewBall()
    {
        Play.Boot("{\"diffstring\": \"nbball:2|||\"}", () => A.playerLevel.runtimeValue = 3);
        Play.ThrowWithoutEffect();
        Play.Wait(1);
        Assert.Single(ThrowBalls);
        Play.ThrowWithoutEffect();
        Play.Wait(2);
        Assert.Equal(0, A.ballCounter.runtimeValue);
        Assert.Empty(ThrowBalls);
    }
}
