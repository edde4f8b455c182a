/*
 * Runs the level parts of a game. CreateRoutine either rebuilds the scene through Raycaster and
 * PlayerClick, or ends the game once gamesCounter reaches numberOfLevelParts or a skip was
 * requested. In that case it scores the remaining balls and fires the end event after a delay.
 * GameTransition counts the finished part and adds its score, then restarts CreateRoutine one
 * second later. isRunning keeps overlapping calls from running the routine twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Juicy;

public class Phase_Manager : MonoBehaviour
{
    public static Phase_Manager instance;
	public Variable_Int gamesCounter;
    public Variable_Int numberOfLevelParts;
	public Animator animatorToClose;
	public bool isRunning;
	public UnityEvent_Base sceneReloadEvent;
	public UnityEvent_Base endGameEvent;
	public Variable_Int currentScore;
	public Variable_Int totalScore;
	public Variable_Int remainingBalls;
	public Variable_Int playerCoin;
	public Manager_Savable savable;
	bool skipLevel = false;


	void Awake()
	{
		if(instance != null)
		{
			Destroy(instance);
		}
		instance = this;
	}

	public void SetSkipTrue()
	{
		skipLevel = true;
	}

	public IEnumerator CreateRoutine()
	{
		// isRunning clears at the end of this routine, even while EndGameEventDelay is still
		// waiting, since that coroutine is started and not awaited.
		if(isRunning) yield break;
		isRunning = true;
		// Only on the first part is the player's ball counter refilled to its starting count.
		if(gamesCounter.runtimeValue == 0)
		{
			PlayerClick.instance.currentBallCounter.RuntimeValue = PlayerClick.instance.numberOfBallsForPlayer;
		}

		if(gamesCounter.runtimeValue < numberOfLevelParts.runtimeValue && !skipLevel)
		{
			Debug.Log("PhaseManager : Creating New Scene");
			if(Raycaster.instance)
			{
				// Yielding on Raycaster's coroutine waits for its cleanup to finish before the
				// one-frame pause and the rebuild.
				yield return Raycaster.instance.StartCoroutine(Raycaster.instance.CleanUpScene());
			}

			if(PlayerClick.instance)
			{
				PlayerClick.instance.CleanUpScene();
			}

			yield return null;
			if(gamesCounter.runtimeValue != 0){

				Raycaster.instance.CallJuicyGameStart();
			}

			// Skipped at player level 0 and on the first part of any level.
			if(Raycaster.instance.playerLevel.RuntimeValue != 0 && gamesCounter.runtimeValue != 0)
			{
				JalvaTix.NotifyInterstitialOpportunity();
			}

			sceneReloadEvent.Invoke();

			if(Raycaster.instance)
			{
				yield return Raycaster.instance.StartCoroutine(Raycaster.instance.CreateScene());
			}

			if(PlayerClick.instance)
			{
				PlayerClick.instance.CreateScene();
			}
		}
		else
		{
			skipLevel = false;
			// Each unused ball adds 1000. For example, 3 balls left add 3000 to currentScore.
			currentScore.RuntimeValue += remainingBalls.runtimeValue * 1000;
			StartCoroutine(EndGameEventDelay());
		}
		isRunning = false;
	}

	IEnumerator EndGameEventDelay()
	{
		yield return new WaitForSeconds(2f);
		animatorToClose.SetTrigger(Animator.StringToHash("Close"));
		yield return null;
		playerCoin.RuntimeValue += 1;
		savable.Save();
		endGameEvent.Invoke();
	}

	public void CreateNewScene()
	{
		StartCoroutine(CreateRoutine());
	}

	public void GameTransition()
	{
		// The third argument is a running part number, computed before the increment below. With
		// playerLevel 2, 3 parts per level and gamesCounter 1, it is 2*3 + 2 = 8.
		JalvaTix.NotifyGameEnd(currentScore.runtimeValue, true, Raycaster.instance.playerLevel.runtimeValue * numberOfLevelParts.runtimeValue + (gamesCounter.runtimeValue + 1));
		gamesCounter.RuntimeValue += 1;
		totalScore.RuntimeValue += currentScore.runtimeValue;
		StartCoroutine(TransitionRoutine());
	}

	IEnumerator TransitionRoutine()
	{
		yield return new WaitForSeconds(1f);
		StartCoroutine(CreateRoutine());
	}

	public void EndGameScoreAndLevel()
	{
		Raycaster.instance.playerLevel.RuntimeValue += 1;
		Debug.Log("ADDED ONE LEVEL ON PLAYERLEVEL");
		JalvaTix.NotifyInterstitialOpportunity();
		savable.Save();
		GameCenterScript.ReportScoreToLeaderboard(totalScore.runtimeValue);
	}


}
