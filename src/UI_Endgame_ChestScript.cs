/*
 * On a chest ending, shows the reward objects and converts balls into coins; on any other ending,
 * hides those objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_Endgame_ChestScript : MonoBehaviour
{
    public Button buttToDisable;
    public GameObject[] listOfObjects;
    public Variable_Int remainingBalls;
    public Variable_Int collectedBalls;
    public Variable_Int playerCoin;
    public ConvertIntToText convToText;
    public ConvertIntToText convToTextCoinsConverted;
    public void CheckIfDisplayInfos()
    {
        if (PlayerClick.instance.isChestEnding.runtimeValue)
        {
            buttToDisable.interactable = false;
            for (int i = 0; i < listOfObjects.Length; i++)
            {
                listOfObjects[i].SetActive(true);
            }

            // We transform the collectedBalls in coins!
            int _realValueOfBalls = remainingBalls.runtimeValue + Mathf.RoundToInt(collectedBalls.runtimeValue / 1000.0f);
            playerCoin.RuntimeValue += _realValueOfBalls;
            convToTextCoinsConverted.SetBall(_realValueOfBalls);
            GetComponent<Animator>().SetTrigger("Trigger");
            // The button stays disabled until TempoButton re-enables it 1.5 s later.
            StartCoroutine("TempoButton");
         }
        else
        {
            for (int i = 0; i < listOfObjects.Length; i++)
            {
                listOfObjects[i].SetActive(false);
            }
        }
    }

    public void AdaptTextx3(int _intx3)
    {
        // Shows three times the given amount.
        convToText.SetBall(_intx3 * 3);
    }

    IEnumerator TempoButton()
    {
        yield return new WaitForSeconds(1.5f);
        buttToDisable.interactable = true;
    }
}
