/*
 * Saves a set of variables as one string by joining each variable's save string with '|', and
 * loads by offering every piece to every variable.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "Manager_PlayerInfo", menuName = "Manager/Manager_PlayerInfo")]
public class Manager_PlayerInfo : Manager_Behaviour
{
    public Variables_Behaviour[] varToSave;
    public override void ReadSaveString(string _saveString)
    {
        var a = _saveString.Split('|');
        // Each variable keeps only the piece whose name matches its own, so piece order need not
        // follow varToSave; e.g. "score:5|music:t" feeds both.
        for (int j = 0; j < a.Length; j++)
        {
            for (int i = 0; i < varToSave.Length; i++)
            {
                varToSave[i].ReadSaveString(a[j]);
            }
        }
    }
    public override string WriteSaveString()
    {
        string[] toSaveString = new string[varToSave.Length];
        for (int i = 0; i < varToSave.Length; i++)
        {
            toSaveString[i] = varToSave[i].WriteSaveString();
        }
        return string.Join("|", toSaveString);
    }
}
