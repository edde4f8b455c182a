/*
 * Keeps the skin entries and the player's chosen skin index. GetPlayerSkin falls back to entry 0
 * when the index is out of range. x4Cost multiplies the int of each entry that is nonzero and
 * buyable with money by four, and a saved flag guards it.
 */
using UnityEngine;

[System.Serializable]
public class Skin_Data{
    public Variable_Int relatedVar;
	public Sprite skinSprite;
	public GameObject ballObject;
	public GameObject nextObject;
	public bool cantBuyWithMoney;
	public Variable_Bool onlyShowVar;
}

[CreateAssetMenu(fileName = "Manager_Skin", menuName = "Manager/Manager_Skin")]
public class Manager_Skin : ScriptableObject
{
	public Skin_Data[] listOfAllSkins;
	public Variable_Int playerSkinChoice;
	public Variable_Bool shouldConvertVar;
	public Variable_Bool hasBeenx4costed;
	public Manager_Savable savable;

	public Skin_Data GetPlayerSkin()
	{
		if(listOfAllSkins.Length > playerSkinChoice.runtimeValue)
		{
			return listOfAllSkins[playerSkinChoice.runtimeValue];
		}
		else
		{
			playerSkinChoice.RuntimeValue = 0;
			return listOfAllSkins[0];
		}
	}

	public void x4Cost()
	{
		if(!shouldConvertVar.runtimeValue) return;

		// hasBeenx4costed is set and saved only after the loop, so each value is multiplied once
		// across sessions. For example, 250 becomes 1000 and stays there.
		if(!hasBeenx4costed.runtimeValue)
		{
			for (int i = 0; i < listOfAllSkins.Length; i++)
			{
				if(listOfAllSkins[i].relatedVar.runtimeValue != 0 && !listOfAllSkins[i].cantBuyWithMoney)
				{
					listOfAllSkins[i].relatedVar.runtimeValue *= 4;
				}
			}
			hasBeenx4costed.runtimeValue = true;
			savable.Save();
		}
	}
}
