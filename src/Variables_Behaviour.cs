/*
 * Base for variable assets: Unity's after-deserialize callback forwards to VirtualAfterSerialize,
 * which subclasses override to reset their runtime value; save defaults to an empty string and
 * load does nothing.
 */
using UnityEngine;

public class Variables_Behaviour : ScriptableObject, ISerializationCallbackReceiver
{
    public string variableName;
    public void OnAfterDeserialize()
    {
        VirtualAfterSerialize();
    }

    public void OnBeforeSerialize()
    {
        
    }
    public virtual void VirtualAfterSerialize()
    {

    }
    public virtual string WriteSaveString()
    {
        return "";
    }
    public virtual void ReadSaveString(string _saveString)
    {

    }
}
