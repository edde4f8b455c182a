/*
 * A color asset holding an InitValue and a runtime value, reset to InitValue after
 * deserialization; it has no listeners or save string.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "New_Color", menuName = "Variables/Color")]
public class Variable_Color : Variables_Behaviour
{
    public Color InitValue;

    public Color runtimeValue;

    public Color RuntimeValue
    {
        get
        {
            return runtimeValue;
        }
        set
        {
            runtimeValue = value;
        }
    }

    public override void VirtualAfterSerialize()
    {
        runtimeValue = InitValue;
    }
}
