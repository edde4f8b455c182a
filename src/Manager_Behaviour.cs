/*
 * Base save participant: a named asset whose save string defaults to empty and whose load does
 * nothing.
 */
using UnityEngine;

public class Manager_Behaviour : ScriptableObject
{
    public string managerName;
    public virtual string WriteSaveString()
    {
        return "";
    }
    public virtual void ReadSaveString(string _saveString)
    {

    }
}
