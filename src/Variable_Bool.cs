/*
 * A bool asset with listeners: writing RuntimeValue stores the value and notifies every registered
 * Listener_Bool, while writing runtimeValue directly changes it silently. After deserialization
 * the value resets to InitValue, and the save methods encode it as "name:t" or "name:f".
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "New_Bool", menuName = "Variables/Bool")]
public class Variable_Bool : Variables_Behaviour
{
    public bool InitValue;
    public List<Listener_Bool> listOfListener = new List<Listener_Bool>();

    public bool runtimeValue;

    public bool RuntimeValue
    {
        get
        {
            return runtimeValue;
        }
        set
        {
            runtimeValue = value;
            Raise();
        }
    }
    public override void VirtualAfterSerialize()
    {
        runtimeValue = InitValue;
    }

    void Raise()
    {
        // Walks the list backward so a listener removing itself during the call does not shift
        // entries not yet visited.
        for (int i = listOfListener.Count - 1; i >= 0; i--)
        {
            listOfListener[i].OnEventRaised(runtimeValue);
        }
    }

    public void AddListener(Listener_Bool _new)
    {
        listOfListener.Add(_new);
    }
    public void RemoveListener(Listener_Bool _old)
    {
        listOfListener.Remove(_old);
    }

    public void State(bool _state)
    {
        RuntimeValue = _state;
    }
    public void InverseBool()
    {
        // Flips the value through the setter, so listeners are notified.
        RuntimeValue = !RuntimeValue;
    }
    public void ResetValue()
    {
        RuntimeValue = InitValue;
    }
    /// <summary>
    /// Re-sends the current value without changing it.
    /// </summary>
    public void RaiseOnClick()
    {
        Raise();
    }
    
    public override string WriteSaveString()
    {
        string[] toReturnString = { variableName, runtimeValue?"t":"f" };
        return string.Join(":", toReturnString);
    }
    public override void ReadSaveString(string _saveString)
    {
        var a = _saveString.Split(':');
        if(a[0] == variableName)
        {
            // Any text other than "t" reads as false; loading writes the field, so listeners are
            // not notified.
            runtimeValue = a[1]=="t" ? true : false;
        }
    }
}
