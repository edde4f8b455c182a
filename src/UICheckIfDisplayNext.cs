/*
 * Shows exactly one of two objects: displayIfTrue when displayBuyNoAd is true, displayIfFalse
 * otherwise, each time DisplayButtons is called.
 */
using UnityEngine;

public class UICheckIfDisplayNext : MonoBehaviour
{
    public Variable_Bool displayBuyNoAd;
    public GameObject displayIfTrue;
    public GameObject displayIfFalse;

    public void DisplayButtons()
    {
        if(displayBuyNoAd.runtimeValue == true)
        {
            displayIfTrue.SetActive(true);
            displayIfFalse.SetActive(false);
        }
        else
        {
            displayIfTrue.SetActive(false);
            displayIfFalse.SetActive(true);
        }
    }
}
