/*
 * Two serializable data holders: per-level color counts from a base level, and a patch count and
 * size tied to a number of colors.
 */
using UnityEngine;

[System.Serializable]
public class DifficultyGroup
{
    public int baseLevel;
    public int numberOfColor0;
    public int numberOfColor1;
    public int numberOfColor2;
}
[System.Serializable]
public class PatchSizeNumber
{
    public int numberOfColor;
    public int patchCount; public float patchSize;
}
