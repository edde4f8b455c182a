/*
 * Offers a level skip through a rewarded video. When the skip cohort flag is set and a video is
 * available, the button appears after ten seconds, and a completed video skips the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_TimedSkipButton : MonoBehaviour
{
    public Variable_Bool cohort_Skip;
    public GameObject buttonToEnable;

    private void OnEnable()
    {
        buttonToEnable.SetActive(false);
    }

    public void CallCheckIfRewarded()
    {
        print("APPEL DE LA COROUTINE DU BOUTON SKIP");
        
        buttonToEnable.SetActive(false);
        // Cancels a wait left from an earlier call, so only the latest ten-second timer can show
        // the button.
        StopAllCoroutines();

        if (cohort_Skip.runtimeValue)
        {
            Juicy.JalvaTix.NotifyRewardedOpportunity(CallRewardedRoutine);
        }
    }

    void CallRewardedRoutine(bool _rewAvail)
    {
        if (_rewAvail)
        {
            StartCoroutine(TimedButtonRoutine());
        }
    }

    IEnumerator TimedButtonRoutine()
    {
        yield return new WaitForSeconds(10);
        buttonToEnable.SetActive(true);
    }

    public void ShowReward()
    {
        // No video is offered while shouldFall on PlayerClick is true.
        if(PlayerClick.instance.shouldFall == true)
        {
            return;
        }

        Juicy.JalvaTix.ShowRewarded(OnRewardedEnd);
    }

    public void OnRewardedEnd(bool _state)
    {
        if (_state)
        {
            buttonToEnable.SetActive(false);
            PlayerClick.instance.CallSkipLevel();
            Phase_Manager.instance.SetSkipTrue();
        }
    }
}
