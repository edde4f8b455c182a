/*
 * Runs the ball skin shop panel: it builds a button for each eligible skin, lets those buttons
 * select or buy skins, and offers one ad-rewarded free skin per day. A skin's relatedVar above
 * zero means locked, with that many coins still to pay; zero or below means owned. OpenSub blocks
 * play and refreshes coins and the selection, then shows the rewarded button only after JalvaTix
 * reports whether an ad is available. CheckTime and UnlockBall share dayTime and timerTime to
 * space rewards out.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Juicy;
using System;
public class UI_BallList : UI_SubCanvas
{
   

    public Variable_Bool playerCanPlay;
    public UIEvent_ScrollableList scrollableList;
    /// <summary>
    /// Each button stores its skin's index in listOfAllSkins as skinNumber, the same index that
    /// playerSkinChoice holds.
    /// </summary>
    List<UI_Button_Skin> listOfAllButts = new List<UI_Button_Skin>();
    public bool isScrollableActive;
    public bool isMoving;
    public Manager_Skin managerSkin;
    public Variable_Int playerSkinChoice;
    public TextMeshProUGUI playerCoinText;
    public UI_Button_Skin buttSkinPrefab;
    public RectTransform skinListRect;
    public Variable_Int playerCoinVar;
    public Variable_Int gamePhaseVar;
    public GameObject[] newIcon;
    public Variable_Bool cohort_Butt;
    public GameObject butt_Rewarded;
    public Button butt_Rewarded_Compo;
    public TextMeshProUGUI textOfButt;
    public Image rewardedIcon;
    public Variable_Int timerTime;
    public Variable_Int dayTime;
    public Holder_UIScene menuScene;
    public Holder_UIScene endScene;
    public PopUp_Insta instaPopup;
    

    public override void SetupSub()
    {
        base.SetupSub();

        for (int i = 0; i < managerSkin.listOfAllSkins.Length; i++)
        {
            // Skins with an onlyShowVar appear only while that flag is true; skins without one
            // always appear.
            if(managerSkin.listOfAllSkins[i].onlyShowVar == null || managerSkin.listOfAllSkins[i].onlyShowVar.runtimeValue)
            {
                UI_Button_Skin _newSkin = Instantiate(buttSkinPrefab, skinListRect);
                _newSkin.SetupButton(this, i, managerSkin.listOfAllSkins[i]);
                listOfAllButts.Add(_newSkin);
            }
           
        }
    }

    public void RequestNewButtonCreationCheck()
    {
        // We check all skins if they're present or not already in game
        for (int i = 0; i < managerSkin.listOfAllSkins.Length; i++)
        {
            bool _isPresent = false;

            // We check in the existing skins of they're are present by comparing the SkinData of each
            for (int l = 0; l < listOfAllButts.Count; l++)
            {
                // Compares by reference, so repeated checks add each skin only once, while skins
                // whose flag has since turned true gain a button.
                if (listOfAllButts[l].relatedSkin == managerSkin.listOfAllSkins[i])
                {
                    _isPresent = true;
                }
            }

            // Case : We didn't found it, so we instantiate it and setup it
            if(_isPresent == false)
            {
                if (managerSkin.listOfAllSkins[i].onlyShowVar == null || managerSkin.listOfAllSkins[i].onlyShowVar.runtimeValue)
                {
                    UI_Button_Skin _newSkin = Instantiate(buttSkinPrefab, skinListRect);
                    _newSkin.SetupButton(this, i, managerSkin.listOfAllSkins[i]);
                    listOfAllButts.Add(_newSkin);
                }


            }

        }

    }

    public void AdaptPlayerCoinText()
    {
        playerCoinText.text = string.Format("{0}", playerCoinVar.runtimeValue);
    }

    public void CheckAllSelected()
    {
        for (int i = 0; i < listOfAllButts.Count; i++)
        {
            listOfAllButts[i].CheckSelected(playerSkinChoice.runtimeValue);
        }
    }

    public void CheckAllGraphics()
    {
        for (int i = 0; i < listOfAllButts.Count; i++)
        {
            listOfAllButts[i].RefreshGraphics();
        }
    }

    public void CheckNewIcon()
    {
        bool _state = false;
        for (int i = 0; i < managerSkin.listOfAllSkins.Length; i++)
        {
            // The new icon shows when at least one coin-buyable, always-listed skin is still
            // locked and costs no more than the player's coins; a 3-coin skin with 5 coins in hand
            // lights it.
            if (managerSkin.listOfAllSkins[i].relatedVar.runtimeValue > 0 && managerSkin.listOfAllSkins[i].relatedVar.runtimeValue <= playerCoinVar.runtimeValue
                && managerSkin.listOfAllSkins[i].cantBuyWithMoney == false && managerSkin.listOfAllSkins[i].onlyShowVar == null)
            {
                _state = true;
                break;
            }
        }

        for (int i = 0; i < newIcon.Length; i++)
        {
            newIcon[i].SetActive(_state);
        }
    }

    public bool CheckIfRemainingToUnlock()
    {
        for (int i = 0; i < managerSkin.listOfAllSkins.Length; i++)
        {
            // True while any coin-buyable, always-listed skin is still locked, whatever the coin
            // count.
            if (managerSkin.listOfAllSkins[i].relatedVar.runtimeValue > 0 && managerSkin.listOfAllSkins[i].cantBuyWithMoney == false && managerSkin.listOfAllSkins[i].onlyShowVar == null)
            {
                return true;
            }
        }

        return false;
    }

    public override float OpenSub()
    {
        base.OpenSub();
        isScrollableActive = true;
        playerCanPlay.runtimeValue = false;
        instaPopup.InstaClose();
        SelfRectTransform.anchoredPosition = Vector2.zero;
        scrollableList.SetUpScrollable(0);
        AdaptPlayerCoinText();
        CheckAllSelected();
        // Stays hidden until JalvaTix calls StartRewardedRoutine with the ad availability.
        butt_Rewarded.SetActive(false);
        JalvaTix.NotifyRewardedOpportunity(StartRewardedRoutine);
        return SelfRectTransform.rect.height;
    }

    public override void CloseSub()
    {
        base.CloseSub();
        isScrollableActive = false;
        playerCanPlay.runtimeValue = true;
    }

    private void Update()
    {
        if (isScrollableActive)
        {
         
            // A drag starts scrolling once its vertical delta exceeds 5, then keeps scrolling
            // every frame until the mouse button is released.
            if (Mathf.Abs(Manager_PlayerInput.DeltaOn360Clamped().y) > 5 || isMoving)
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


   public void StartRewardedRoutine(bool _rewardAvail)
    {
        // Cas : Réseau OK
        butt_Rewarded.SetActive(true);
        if (_rewardAvail)
        {
            // On check le timer
            CheckTime();
        }
        // Cas : Erreur Reseau
        else
        {
            butt_Rewarded_Compo.interactable = false;
            rewardedIcon.color = Color.grey;
            textOfButt.text = "CONNECTION ERROR";
        }
    }

    public void CheckTime()
    {
        // _day counts whole days since DateTime's year-1 start in local time, and _time counts
        // seconds since local midnight.
        int _day = (int)(System.DateTime.Now.Ticks / TimeSpan.TicksPerDay);
        int _time = System.DateTime.Now.Hour * 3600 + System.DateTime.Now.Minute * 60;
        _time += System.DateTime.Now.Second;

        // The reward stays locked for the rest of the day it was claimed, and on later days until
        // the clock reaches timerTime.
        if (dayTime.runtimeValue == _day || _time < timerTime.runtimeValue)
        {
            // Cas : Affichage blank
            butt_Rewarded_Compo.interactable = false;
            rewardedIcon.color = Color.grey;
            if(dayTime.runtimeValue == _day)
            {
                textOfButt.text = "NEXT REWARD AVAILABLE TOMORROW!";
            }
            else
            {
                int _timeDiff = timerTime.runtimeValue - _time;
                // Integer division truncates before rounding. With timerTime 36000 and the time at
                // 30600, the 5400 s gap becomes 1 hour and 30 minutes, shown as 31 minutes because
                // the leftover seconds are dropped.
                int _hour = Mathf.RoundToInt(_timeDiff / 3600);
                int _minute = Mathf.RoundToInt((_timeDiff - (_hour *3600)) / 60);
                textOfButt.text = "NEXT REWARD in " + _hour + " hours : " + (_minute+1) + " minutes";
            }
           
        }
        else
        {
            // Cas : Affichage capable
            butt_Rewarded_Compo.interactable = true;
            rewardedIcon.color = Color.white;
            textOfButt.text = "Watch an ad,\n GET 1 NEW BALL!";
        }
    }

    public void ShowReward()
    {
        JalvaTix.ShowRewarded(OnRewardedEnd);
    }

    public void OnRewardedEnd(bool _state)
    {
        if (_state)
        {
            UnlockBall();
        }
    }

    void UnlockBall()
    {
        // Stores the claim day and the claim time minus one hour, so the next day the reward
        // reopens an hour earlier than it was claimed. A claim at 15:00 stores 50400 (14:00); a
        // claim before 01:00 stores a negative value that every later time passes.
        dayTime.runtimeValue = (int)(System.DateTime.Now.Ticks / TimeSpan.TicksPerDay);
        int _time = System.DateTime.Now.Hour * 3600;
        _time -= 3600;
        _time += System.DateTime.Now.Minute * 60;
        _time += System.DateTime.Now.Second;
        timerTime.runtimeValue = _time;

        for (int i = 0; i < managerSkin.listOfAllSkins.Length; i++)
        {
            // Gives away the first locked coin-buyable skin in list order by clearing its price,
            // then reopens the panel to refresh it and plays that button's effect.
            if(managerSkin.listOfAllSkins[i].relatedVar.runtimeValue > 0 && managerSkin.listOfAllSkins[i].cantBuyWithMoney == false && managerSkin.listOfAllSkins[i].onlyShowVar == null)
            {
                managerSkin.listOfAllSkins[i].relatedVar.runtimeValue = 0;
                OpenSub();
                UI_Button_Skin _butt = listOfAllButts.Find(b => b.skinNumber == i);
                _butt.ClickEffect();
                _butt.RefreshGraphics();
                break;
            }
        }
    }

  public void BackTypeButton()
    {
        // Back returns to the menu in phase 0 and to the end screen in any other phase.
        if(gamePhaseVar.runtimeValue == 0)
        {
            menuScene.OpenScene();
        }
        else
        {
            endScene.OpenScene();
        }
    }

    public void CallInstaPopUp()
    {
        instaPopup.CheckIfShouldOpen(true);
    }
}
