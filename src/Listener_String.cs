/*
 * Subscribes to a Variable_String while enabled and forwards each raised value to its
 * UnityEvent_String; disabling unsubscribes, so disabled listeners leave the variable's list.
 */
using UnityEngine;
using UnityEngine.Events;


public class Listener_String : MonoBehaviour
{
    public Variable_String variableToListen;
    public UnityEvent_String events;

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
    public void OnEventRaised(string _value)
    {
        events.Invoke(_value);
    }
}
