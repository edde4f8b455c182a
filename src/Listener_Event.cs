/*
 * While enabled, registers with a Variable_Event so that each Raise runs eventToCall; disabling
 * unregisters it.
 */
using UnityEngine;
using UnityEngine.Events;

public class Listener_Event : MonoBehaviour
{
    public Variable_Event eventToListen;
    public UnityEvent eventToCall;

    private void OnEnable()
    {
        eventToListen.AddListener(this);
    }
    private void OnDisable()
    {
        eventToListen.RemoveListener(this);
    }
    public void RaiseOnCall()
    {
        eventToCall.Invoke();
    }
}
