/*
 * Pools GameObjects by name: NewDestroy deactivates an object and files it under its name with
 * "(Clone)" removed, and NewInstantiate reuses the first pooled object of the same name before
 * falling back to Instantiate. New objects without a given parent go under a "TMPObjects" root
 * created on first use. The pool dictionary and root are static, so all callers share them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Manager_Storage : MonoBehaviour
{
    private static Transform tmpObject;

    /// <summary>
    /// Created on first use and recreated if the root was destroyed, since a destroyed Unity object
    /// compares equal to null.
    /// </summary>
    private static Transform TMPObject
    {
        get
        {
            if (tmpObject == null)
            {
                tmpObject = new GameObject("TMPObjects").transform;
            }
            return tmpObject;
        }
    }

    /// <summary>
    /// Maps each name to its inactive objects waiting for reuse.
    /// </summary>
    public static Dictionary<string, List<GameObject>> _storageDict = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Only reached after ContainsKey fails, so Add never meets a duplicate key.
    /// </summary>
    private static List<GameObject> CreateStorage(string _toCreateStore)
    {
        _storageDict.Add(_toCreateStore, new List<GameObject>());
        return _storageDict[_toCreateStore];
    }

    private static List<GameObject> CheckList(string _name)
    {
        if (_storageDict.ContainsKey(_name))
        {
            return _storageDict[_name];
        }
        else
        {
            return CreateStorage(_name);
        }
    }
    private static bool ChildAvailable(List<GameObject> _toCheck)
    {
        if (_toCheck.Count > 0)
            return true;
        else
            return false;
    }
    private static GameObject PrivateNewInstantiate(GameObject _requestObject)
    {
        // Stripping "(Clone)" makes a prefab and its copies share a key, e.g. "Ball(Clone)" and
        // "Ball" both use "Ball".
        _requestObject.name = _requestObject.name.Replace("(Clone)", "");
        var a = CheckList(_requestObject.name);

        if (ChildAvailable(a))
        {
            // Takes the earliest-returned object first; null means this name's pool is empty.
            var d = a[0];
            a.Remove(d);
            return d;
        }
        return null;
    }
    public static GameObject NewInstantiate(GameObject _requestObject)
    {
        var b = PrivateNewInstantiate(_requestObject);
        if (b != null)
        {
            // A reused object keeps the parent, position and rotation it had when pooled.
            b.SetActive(true);
        }
        else
        {
            b = Instantiate(_requestObject, TMPObject);
        }
        return b;
    }

    public static GameObject NewInstantiate(GameObject _requestObject, Vector3 _worldPos, Transform _requestParent)
    {
        var b = PrivateNewInstantiate(_requestObject);
        if (b != null)
        {
            // Reused objects are moved under the requested parent, then placed at the world
            // position.
            b.transform.SetParent(_requestParent, TMPObject);
            b.transform.position = _worldPos;
            b.SetActive(true);
        }
        else
        {
            // Fresh copies get identity rotation; reused ones keep the rotation they had when
            // pooled.
            b = Instantiate(_requestObject, _worldPos, Quaternion.identity, _requestParent);
        }
        return b;
    }
    public static GameObject NewInstantiate(GameObject _requestObject, Vector3 _worldPos)
    {
        var b = PrivateNewInstantiate(_requestObject);
        if (b != null)
        {
            b.transform.position = _worldPos;
            b.SetActive(true);
        }
        else
        {
            b = Instantiate(_requestObject, _worldPos, Quaternion.identity, TMPObject);
        }
        return b;
    }
    //Requete une action de destruction
    public static void NewDestroy(GameObject _requestObject)
    {
        // The object stays in the hierarchy, only deactivated, and keeps its parent and transform
        // until NewInstantiate reuses it.
        _requestObject.name = _requestObject.name.Replace("(Clone)", "");
        var selectedList = CheckList(_requestObject.name);
        selectedList.Add(_requestObject);
        _requestObject.SetActive(false);
    }
}
