/*
 * Runs the game-over screen. On open it blocks play and asks the SDK whether a rewarded video is
 * available; if one is, a ring drains over waitTimer seconds while the player may watch the video
 * to continue, and if not, only the retry button shows. Whichever comes first ends the run through
 * GameOverYes or GameOverNo: a finished video, a failed video, the No button or the timer running
 * out. gameOverCalled stops the timer from ending the run again once a choice is made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Juicy;

public class UI_GameOverRoutine : MonoBehaviour
{
    #region GeneralVariables
    public int waitTimer = 5;

    /// <summary>
    /// Set by every choice; the countdown checks it before it calls GameOverNo itself.
    /// </summary>
    public bool gameOverCalled = false;

    public GameObject okButt;
    public GameObject noButt;
    public GameObject retryButt;

    public Image gameOverFill;

    public UnityEvent_Base gameOverNoInvoke;
    public UnityEvent_Base gameOverYesInvoke;

    public Variable_Int playerScore;
    public Variable_Int playerLevel;
    public Variable_Int nbOfLevelParts;
    public Variable_Int gamesCounter;

    public Variable_Bool playerCanPlay;

    public Holder_Haptic failHaptic;
    #endregion

    public void OnOpenCanvas()
    {
        gameOverCalled = false;

        playerCanPlay.runtimeValue = false;

        // The SDK's answer arrives through StartGORoutine as a callback.
        JalvaTix.NotifyRewardedOpportunity(StartGORoutine);
    }

    public void StartGORoutine(bool _rewardAvail)
    {
        if (_rewardAvail)
        {
            StartCoroutine(GORoutine());
        }
        else
        {
            okButt.SetActive(false);
            noButt.SetActive(false);
            retryButt.SetActive(true);
        }

    }

    IEnumerator GORoutine()
    {
        failHaptic.PlayHaptic();

        okButt.SetActive(true);
        noButt.SetActive(false);
        retryButt.SetActive(false);

        gameOverFill.fillAmount = 1;
        // The No button appears only after this one-second pause, so the first second offers only
        // the continue option.
        yield return new WaitForSeconds(1);

        noButt.SetActive(true);

        float _totalTimer = waitTimer;
        float _baseTimer = 0;
        while(_baseTimer < _totalTimer)
        {
            // Fill runs from 1 down to 0: with waitTimer 5, at 2 seconds the fill is 1 - 2/5 =
            // 0.6.
            gameOverFill.fillAmount = Mathf.Lerp(0, 1, 1 - (_baseTimer/_totalTimer));
            _baseTimer += Time.deltaTime;
            yield return null;
        }

        if(gameOverCalled == false)
        {
            GameOverNo();
        }
    }

    public void ShowReward()
    {
        // Set before the video plays so the countdown ending during playback does not also call
        // GameOverNo.
        gameOverCalled = true;

        JalvaTix.ShowRewarded(OnRewardedEnd);
    }

    public void OnRewardedEnd(bool _state)
    {
        if (_state)
        {
            GameOverYes();
        }
        else
        {
            GameOverNo();
        }
    }

    void GameOverYes()
    {
        gameOverCalled = true;

        playerCanPlay.runtimeValue = true;
        gameOverYesInvoke.Invoke();
    }

    public void GameOverNo()
    {
        gameOverCalled = true;

        // Levels are counted as playerLevel × nbOfLevelParts + gamesCounter + 1, so level 2 with 4
        // parts and counter 0 reports 9; the new game then starts at that product + 1.
        JalvaTix.NotifyGameEnd(playerScore.runtimeValue, false, (playerLevel.runtimeValue* nbOfLevelParts.runtimeValue)+ (gamesCounter.runtimeValue+1));
        JalvaTix.NotifyGameStart((playerLevel.runtimeValue * nbOfLevelParts.runtimeValue) + 1);

        Debug.Log("Juicy Game Start Called from GameOver");

        playerCanPlay.runtimeValue = true;
        gameOverNoInvoke.Invoke();
    }
}
