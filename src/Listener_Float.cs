/*
 * Subscribes to a Variable_Float while enabled and forwards each raised value to its
 * UnityEvent_Float; disabling unsubscribes, so disabled listeners leave the variable's list.
 */
using UnityEngine;
using UnityEngine.Events;



public class Listener_Float : MonoBehaviour
{


    public Variable_Float variableToListen;

    public UnityEvent_Float events;

    private void OnEnable()
    {
        AddToList();
    }
    private void OnDisable()
    {
        RemoveFromList();
    }
    void AddToList()
    {
        variableToListen.AddListener(this);
    }
    void RemoveFromList()
    {
        variableToListen.RemoveListener(this);
    }
    public void OnEventRaised(float _value)
    {
        events.Invoke(_value);
    }
}
