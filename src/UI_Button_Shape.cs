/*
 * Draws one entry of a shape list. SetupButton stores the owning list, the index and the
 * Shape_Data, then RefreshGraphics shows the entry as unlocked, with its sprite and
 * stateColors[0], or as locked, with the sprite hidden, the dot text shown and stateColors[1].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class UI_Button_Shape : MonoBehaviour
{
    public int skinNumber;
    public Shape_Data relatedShape;
    public Holder_UIScene[] scenesToClose;
    public Image selectedSprite;
    public Image skinSprite;
    public UI_ShapeList currentShapeList;
    public Color[] stateColors;
    public Gradient unlockGrad;
    public GameObject[] objToEnableOnClick;
    public TextMeshProUGUI interDotText;
    public TextMeshProUGUI newText;
    int objRotation;
  
    public void SetupButton(UI_ShapeList _shapeList, int _number, Shape_Data _data)
    {
        currentShapeList = _shapeList;
        skinNumber = _number;

        relatedShape = _data;

        RefreshGraphics();
    }

    public void NewState(bool _state)
    {
        newText.enabled = _state;
    }

    /// <summary>
    /// Refresh the sprite/color of this button
    /// </summary>

    public void RefreshGraphics()
    {
        // A true relatedBool marks the shape as unlocked.
        if (relatedShape.relatedBool.runtimeValue)
        {
            skinSprite.sprite = relatedShape.skinSprite;
            skinSprite.color = Color.white;
            skinSprite.enabled = true;
            interDotText.enabled = false;
            selectedSprite.color = stateColors[0];
        }
        else
        {
            skinSprite.sprite = relatedShape.skinSpriteLocked;
            skinSprite.color = new Color(0.1f, 0.1f, 0.1f);
            skinSprite.enabled = false;
            interDotText.enabled = true;
            selectedSprite.color = stateColors[1];
        }

    }

   
    /// <summary>
    /// Re-enables play input on PlayerClick 0.1 s after the coroutine starts.
    /// </summary>
    private IEnumerator DelayedCanPlay()
    {
       
        yield return new WaitForSeconds(0.1f);
        PlayerClick.instance.playerCanPlay.runtimeValue = true;
    }
}
