/*
 * A string asset whose RuntimeValue setter notifies every registered Listener_String, last
 * registered first; AddValue appends text, and SetValue and ResetValue replace it, all through the
 * setter. It resets to InitValue after deserialization and saves itself as "name:value".
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "New_String", menuName = "Variables/String")]
public class Variable_String : Variables_Behaviour
{
    public string InitValue;
    public List<Listener_String> listOfListener = new List<Listener_String>();

    public string runtimeValue;

    public string RuntimeValue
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

    public void AddListener(Listener_String _new)
    {
        listOfListener.Add(_new);
    }
    public void RemoveListener(Listener_String _old)
    {
        listOfListener.Remove(_old);
    }


    public void AddValue(string _valueToAdd)
    {
        // Appends to the current text, e.g. "ab" plus "c" stores "abc" and raises once.
        RuntimeValue += _valueToAdd;
    }
    public void SetValue(string _valueToSet)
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
        // e.g. name "title" and value "hi" give "title:hi".
        string[] toReturnString = { variableName, runtimeValue.ToString() };
        return string.Join(":", toReturnString);
    }
    public override void ReadSaveString(string _saveString)
    {
        // Splitting into at most two parts keeps any ':' inside the value, e.g. "title:a:b" loads
        // "a:b".
        var a = _saveString.Split(':', 2);
        if(a[0] == variableName)
        {
            if (a[1] != null)
            {
                // Loading goes through the setter, so listeners receive the restored text.
                RuntimeValue = a[1];
            }
            else
            {
                Debug.Log("Error trying to parse var " + variableName);
            }
        }
    }
}
