/*
 * An int asset whose RuntimeValue setter notifies every registered Listener_Int, last registered
 * first; AddValue, SetValue and ResetValue go through the setter. It resets to InitValue after
 * deserialization and saves itself as "name:value".
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "New_Int", menuName = "Variables/Int")]
public class Variable_Int : Variables_Behaviour
{
    public int InitValue;
    public List<Listener_Int> listOfListener = new List<Listener_Int>();

    public int runtimeValue;

    public int RuntimeValue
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
        for (int i = listOfListener.Count - 1; i >= 0; i--)
        {
            listOfListener[i].OnEventRaised(runtimeValue);
        }
    }

    public void AddListener(Listener_Int _new)
    {
        listOfListener.Add(_new);
    }
    public void RemoveListener(Listener_Int _old)
    {
        listOfListener.Remove(_old);
    }


    public void AddValue(int _valueToAdd)
    {
        // Reads, adds and sets once, so listeners see only the sum, e.g. 10 plus 5 raises 15.
        RuntimeValue += _valueToAdd;
    }
    public void SetValue(int _valueToSet)
    {
        RuntimeValue = _valueToSet;
    }
    public void ResetValue()
    {
        RuntimeValue = InitValue;
    }
    public void RaiseOnClick()
    {
        Raise();
    }
    public override string WriteSaveString()
    {
        // e.g. name "coins" and value 12 give "coins:12".
        string[] toReturnString = {variableName, runtimeValue.ToString() };
        return string.Join(":", toReturnString);
    }
    public override void ReadSaveString(string _saveString)
    {
        var a = _saveString.Split(':');
        // Pieces for other variables are ignored, which lets Manager_PlayerInfo offer every piece
        // to every variable.
        if(a[0]==variableName)
        {
            int value = 0;
            // A non-numeric value such as "coins:abc" is logged and leaves the current value; a
            // valid one goes through the setter and notifies listeners.
            if(int.TryParse(a[1],out value))
            {
                RuntimeValue = value;
            }
            else
            {
                Debug.Log("Error trying to parse var " + variableName);
            }
        }
    }
}
