/*
 * Shows the scrollable list of unlockable shapes as a sub-canvas. SetupSub builds one button per
 * shape in managerShape. OpenSub works only while shapeListBool is true: it blocks play, resets
 * the scroll and marks the most recently unlocked shape as new. CloseSub stops Update from
 * scrolling, and while the list is open Update turns vertical drags into scrolling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UI_ShapeList : UI_SubCanvas
{
    public Variable_Bool shapeListBool;
    public GameObject[] buttToHide;

    public Variable_Bool playerCanPlay;

    /// <summary>
    /// Filled in the same order as managerShape.listOfAllShapes, so a button's index matches its
    /// shape.
    /// </summary>
    private List<UI_Button_Shape> listOfAllButts = new List<UI_Button_Shape>();
    public UIEvent_ScrollableList scrollableList;

    public bool isScrollableActive = true;
    public bool isMoving = false;

    public Manager_Shape managerShape;
    public UI_Button_Shape buttShapePrefab;
    public RectTransform skinListRect;

    public override void SetupSub()
    {
        base.SetupSub();

        for (int i = 0; i < managerShape.listOfAllShapes.Length; i++)
        {
            UI_Button_Shape skinButt = Instantiate(buttShapePrefab, skinListRect);
            skinButt.SetupButton(this, i, managerShape.listOfAllShapes[i]);
            listOfAllButts.Add(skinButt);
        }
    }

    public override float OpenSub()
    {
        if(shapeListBool.runtimeValue == false)
        {
            // Returning 0 reports that nothing opened; otherwise the panel height is returned.
            return 0;
        }

        base.OpenSub();

        //Active Scrollable
        isScrollableActive = true;
        playerCanPlay.runtimeValue = false;

        SelfRectTransform.anchoredPosition = Vector2.zero;
        scrollableList.SetUpScrollable(0f);

        GetLatestUnlock();

        return SelfRectTransform.rect.height;
    }

    public void GetLatestUnlock()
    {
        // Walks all buttons and keeps the last one whose shape is unlocked.
        UI_Button_Shape latestUnlock = null;

        for (int i = 0; i < listOfAllButts.Count; i++)
        {
            if (listOfAllButts[i].relatedShape.relatedBool.runtimeValue == true)
            {
                latestUnlock = listOfAllButts[i];
            }

            // If the final shape is unlocked too, no button is marked new: with shapes 0–2 of 5
            // unlocked, button 2 is marked, but with all 5 unlocked none is.
            if (i == listOfAllButts.Count - 1)
            {
                if (listOfAllButts[i].relatedShape.relatedBool.runtimeValue == true)
                {
                    latestUnlock = null;
                }
            }
        }

        if (latestUnlock != null)
        {
            Debug.Log("LATEST IS " + latestUnlock.skinNumber);
        }

        for (int i = 0; i < listOfAllButts.Count; i++)
        {
            listOfAllButts[i].RefreshGraphics();

            if (latestUnlock == listOfAllButts[i])
            {
                listOfAllButts[i].NewState(true);
            }
            else
            {
                listOfAllButts[i].NewState(false);
            }
        }
    }

    public override void CloseSub()
    {
        base.CloseSub();

        isScrollableActive = false;

    }

    private void Update()
    {
        if (isScrollableActive == true)
        {

            // A drag starts only once vertical movement exceeds 5, then keeps scrolling every
            // frame until the mouse button is released, even if movement falls back under 5.
            if (Mathf.Abs(Manager_PlayerInput.DeltaOn360Clamped().y) > 5 || isMoving == true)
            {
                scrollableList.ScrollMenu(Manager_PlayerInput.DeltaOn360Clamped());
                isMoving = true;
            }

            if (Input.GetMouseButtonUp(0))
            {
                isMoving = false;
            }

        }
    }

    public void CloseButtonsToClose()
    {
        for (int i = 0; i < buttToHide.Length; i++)
        {
            buttToHide[i].SetActive(false);
        }
    }


}
