/*
 * A float asset whose RuntimeValue setter notifies every registered Listener_Float, last
 * registered first. AddValue, SetValue and ResetValue go through the setter, so each raises once;
 * RaiseOnClick re-sends the current value unchanged. It resets to InitValue after deserialization
 * and keeps the base class's empty save string.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "New_Float", menuName = "Variables/Float")]
public class Variable_Float : Variables_Behaviour
{
    public float InitValue;
    public List<Listener_Float> listOfListener = new List<Listener_Float>();

    public float runtimeValue;

    public float RuntimeValue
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

    public void AddListener(Listener_Float _new)
    {
        listOfListener.Add(_new);
    }
    public void RemoveListener(Listener_Float _old)
    {
        listOfListener.Remove(_old);
    }


    public void AddValue(float _valueToAdd)
    {
        // Reads, adds and sets once, e.g. 2.5 plus 0.5 stores 3 and raises once.
        RuntimeValue += _valueToAdd;
    }
    public void SetValue(float _valueToSet)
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
}
