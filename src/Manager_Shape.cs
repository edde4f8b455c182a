/*
 * Keeps an ordered list of shape entries and a stored index for the player's current shape.
 * GetPlayerShape reads that index and falls back to entry 0 when it is out of range.
 * UnlockNextShape moves the index forward by one and sets the next entry's bool to true.
 */
using UnityEngine;

[System.Serializable]
public class Shape_Data{
    public Variable_Bool relatedBool;
	public Sprite skinSprite;
	public Sprite skinSpriteLocked;
	public Mesh relatedMesh;
}

[CreateAssetMenu(fileName = "Manager_Shape", menuName = "Manager/Manager_Shape")]
public class Manager_Shape : ScriptableObject
{
	public Shape_Data[] listOfAllShapes;
	public Variable_Int playerLastShape;

	public Shape_Data GetPlayerShape()
	{
		// An index at or past the end of the array resets to 0. For example, index 5 with 3
		// entries returns entry 0 and stores 0.
		if(listOfAllShapes.Length > playerLastShape.runtimeValue)
		{
			return listOfAllShapes[playerLastShape.runtimeValue];
		}
		else
		{
			playerLastShape.RuntimeValue = 0;
			return listOfAllShapes[0];
		}
	}

	public void UnlockNextShape()
	{
		Debug.Log("LE UNLOCK EST APPELE");
		int _temp = playerLastShape.runtimeValue + 1;
		// At the last entry nothing changes, so the index stops at Length - 1.
		if(_temp < listOfAllShapes.Length)
		{
			Debug.Log("LE UNLOCK SEMIVALIDE");
			Shape_Data data = listOfAllShapes[_temp];
			if(!data.relatedBool.RuntimeValue)
			{
				data.relatedBool.RuntimeValue = true;
			}
			playerLastShape.RuntimeValue = _temp;
		}
	}
}
