/*
 * Shows gameObjectToShow only while stateVar equals ShowWhenBoolIs, checked on each CheckShow
 * call.
 */
using UnityEngine;

public class UI_ShowStateVar : MonoBehaviour
{
    public Variable_Bool stateVar;
    public GameObject gameObjectToShow;
    public bool ShowWhenBoolIs;

    public void CheckShow()
    {
        gameObjectToShow.SetActive(stateVar.runtimeValue == ShowWhenBoolIs);
    }
}
