/*
 * Subscribes to a Variable_Int while enabled and forwards each raised value to its UnityEvent_Int;
 * disabling unsubscribes, so disabled listeners leave the variable's list.
 */
using UnityEngine;
using UnityEngine.Events;


public class Listener_Int : MonoBehaviour
{
    public Variable_Int variableToListen;
    public UnityEvent_Int events;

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
    public void OnEventRaised(int _value)
    {
        events.Invoke(_value);
    }
}
