/*
 * Checks that remote config keys given to Play.Boot set the ball count, mesh list, boss mode and
 * flags. A missing file, an unknown key or a bad value leaves the defaults in place.
 */
using System.Linq;
using Juicy;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using A = GameAssets;

public class CohortTests
{
    [Fact]
    public void EachCohortBehaviourSetsItsPartOfTheGame()
    {
        Play.Boot("{\"diffstring\": \"nbball:7|a|b|c\", \"meshlist\": 3, \"bossmode\": 2, \"chestending\": true, \"skipbutton\": false, \"shapelist\": false, \"instapopup\": false, \"x4cost\": true, \"specialskin\": false, \"unknown\": 1}");
        Assert.False(Play.Cohort().TryGetInt("unknown", out _));
        Play.WaitForShape();
        Assert.Equal(7, A.ballCounter.runtimeValue);
        Assert.Equal(new[] { A.cubeMesh }, Raycaster.instance.meshList);
        // meshlist 3 leaves only the cube mesh, so the shape has one ball per distinct cube
        // vertex.
        Assert.Equal(A.cubeMesh.vertices.Distinct().Count(), Play.Balls.Count);
        Assert.Equal(2, A.bossMode.runtimeValue);
        Assert.Equal(new[] { true, false, false, false, true, false },
            new[] { A.isChestEnding, A.skipFlag, A.shapeListFlag, A.instaFlag, A.x4CostFlag, A.specialSkinFlag }.Select(v => v.runtimeValue));
        Play.Press("Shop");
        Assert.Equal(4, Object.FindObjectsOfType<UI_Button_Skin>().Length);

        // Without its three |-separated fields the diffstring is not used, so the count stays at
        // 20. The flags fall back to their defaults, and the shop then holds five skin buttons,
        // not four.
        Play.Boot("{\"diffstring\": \"nbball:7\"}");
        Assert.Equal(20, A.ballCounter.runtimeValue);
        Assert.True(A.specialSkinFlag.runtimeValue);
        Play.Press("Shop");
        Assert.Equal(5, Object.FindObjectsOfType<UI_Button_Skin>().Length);
    }

    [Fact]
    public void AFailedFetchOrAMissingOrBadValueKeepsTheDefaults()
    {
        // null writes no config file: the failure is only logged, and the Game scene still opens
        // on the defaults.
        Play.Boot(null);
        Assert.Contains("Fetch failed for unknown reason", Play.Log.ToString());
        Assert.Equal(3, Play.Cohort().GetInt("bossmode"));
        Assert.Equal("Game", SceneManager.GetActiveScene().name);

        Play.Boot("{\"Background\": \"not a colour\", \"chestending\": true}");
        var cohort = Play.Cohort();
        Assert.Equal(Color.white, cohort.GetColor("Background"));
        Assert.Equal(3, cohort.GetInt("bossmode"));
        Assert.True(cohort.GetBool("skipbutton"));
    }
}
