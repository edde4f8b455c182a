/*
 * Holds a leaderboard ID and toggles the ranking buttons' active state; opening the canvas hides
 * them all.
 */
using UnityEngine;

public class GameCenterScript : MonoBehaviour
{
    public static string rankingIDAndroid = "YOUR_LEADERBOARD_ID";
    public GameObject[] rankingButton;
    public void OnOpenCanvas()
    {
        ShowRankingButton(false);
    }

    public void ShowLeaderboard()
    {
    }
    public static void ReportScoreToLeaderboard(int _finishedLevel)
    {
    }

    /// <summary>
    /// Applies the same active state to every entry in rankingButton.
    /// </summary>
    public void ShowRankingButton(bool _shouldShow)
    {
        for (int i = 0; i < rankingButton.Length; i++)
        {
            rankingButton[i].SetActive(_shouldShow);
        }
    }
}
