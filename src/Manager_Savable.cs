/*
 * Builds one save string from several managers and stores it in PlayerPrefs under "STO"; on load
 * it splits the string back and hands each part to the manager with the matching name. Each part
 * is "name>data" and parts are joined with '['.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "Manager_Savable", menuName = "Manager/Manager_Savable")]
public class Manager_Savable : ScriptableObject
{
    public bool canSave;
    public Manager_Behaviour[] listOfSavedManagers;
    public void Save()
    {
        string toSave = CreateGlobalSaveString();
        Debug.Log(toSave);
        PlayerPrefs.SetString("STO", toSave);
        PlayerPrefs.Save();
        Debug.Log("SAVED");
    }
    void InjectSave(string _stringInject)
    {
        PlayerPrefs.SetString("STO", _stringInject);
        PlayerPrefs.Save();
    }
    string CreateGlobalSaveString()
    {
        var a = new List<string>();
        for (int i = 0; i < listOfSavedManagers.Length; i++)
        {
            // e.g. managers "player" and "shop" give "player>a:1|b:t[shop>x:2".
            a.Add(string.Format("{0}>{1}", listOfSavedManagers[i].managerName, listOfSavedManagers[i].WriteSaveString()));
        }
        return string.Join("[",a.ToArray());
    }
    public void Load()
    {
        // Without a stored key nothing is read and the managers keep their current values.
        if(PlayerPrefs.HasKey("STO"))
        {
            InjectIntoManager(PlayerPrefs.GetString("STO"));
            Debug.Log("LOADED");
        }
    }
    void InjectIntoManager(string _toInject)
    {
        Debug.Log(_toInject);
        var b = _toInject.Split('[');
        foreach (var item in b)
        {
            // Splitting into at most two parts keeps any '>' inside the data; parts naming no
            // manager are skipped, and the first manager with that name receives the data.
            var q = item.Split('>', 2);
            for (int i = 0; i < listOfSavedManagers.Length; i++)
            {
                if (q[0] == listOfSavedManagers[i].managerName)
                {
                    listOfSavedManagers[i].ReadSaveString(q[1]);
                    break;
                }
            }
        }
    }
}
