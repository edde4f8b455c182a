/*
 * The serializable UnityEvents that the scripts keep as fields: one with no argument and one each
 * for a bool, int, float and string.
 */
using UnityEngine.Events;

[System.Serializable]
public class UnityEvent_Base : UnityEvent
{
}

[System.Serializable]
public class UnityEvent_Bool : UnityEvent<bool>
{
}

[System.Serializable]
public class UnityEvent_Int : UnityEvent<int>
{
}

[System.Serializable]
public class UnityEvent_Float : UnityEvent<float>
{
}

[System.Serializable]
public class UnityEvent_String : UnityEvent<string>
{
}
