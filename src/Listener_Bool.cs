/*
 * Subscribes to a Variable_Bool while enabled and forwards each raised value, after logging it, to
 * its UnityEvent_Bool; disabling unsubscribes, so disabled listeners leave the variable's list.
 */
using UnityEngine;

public class Listener_Bool : MonoBehaviour
{
    public Variable_Bool variableToListen;
    public UnityEvent_Bool events;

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
    public void OnEventRaised(bool _value)
    {
        Debug.Log("RAISED RAISED with value : "+ _value);
        events.Invoke(_value);
    }
}
