/*
 * On start, shows the loading screen at once, loads saved data through managerSavable, then
 * invokes three phase events, each on its own frame, before closing the loading screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGame_Launcher : MonoBehaviour
{
   public Manager_Savable managerSavable;
    void Start()
    {
        StartCoroutine(startRoutine());
    }
    IEnumerator startRoutine()
    {
        UI_LoadingScreen.InstantOpenLoading();
        managerSavable.Load();
        // Each yield defers the next step to the following frame, so phase 1 runs one frame after
        // loading and the screen closes four frames after it opened.
        yield return null;
        startRoutinePhase1.Invoke();
        yield return null;
        startRoutinePhase2.Invoke();
        yield return null;
        startRoutinePhase3.Invoke();
        yield return null;

        UI_LoadingScreen.CloseLoading();
    }

    public UnityEvent_Base startRoutinePhase1;
    public UnityEvent_Base startRoutinePhase2;
    public UnityEvent_Base startRoutinePhase3;
}
