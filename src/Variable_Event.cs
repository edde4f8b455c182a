/*
 * A listener-only event asset: Listener_Event components register while enabled, and Raise calls
 * each one's RaiseOnCall, last registered first, walking backward so self-removal during a call
 * skips no one.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "New_Event", menuName = "Variables/Event")]
public class Variable_Event : ScriptableObject
{
    public List<Listener_Event> _listOfEvent = new List<Listener_Event>();

    public void AddListener(Listener_Event _new)
    {
        _listOfEvent.Add(_new);
    }
    public void RemoveListener(Listener_Event _old)
    {
        _listOfEvent.Remove(_old);
    }

    public void Raise()
    {
        for (int i = _listOfEvent.Count - 1; i >= 0; i--)
        {
            _listOfEvent[i].RaiseOnCall();
        }
    }
}
