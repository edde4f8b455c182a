/*
 * Shows or hides a panel whose button opens instaURL. CheckIfShouldOpen decides visibility from
 * showVar, the player level and whether rewardSkin is still above 0. SendToInstagram zeroes
 * rewardSkin, saves, opens the URL and plays the close routine, which refreshes the shop graphics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopUp_Insta : MonoBehaviour
{
    public string instaURL;
    public Variable_Bool showVar;
    public Variable_Int playerLevel;
    public int startLevel;
    public int repeatLevel;
    public GameObject thisPanel;
    public Button closeButt, instaButt;
    public Animator selfAnim;
    public Variable_Int rewardSkin;
    public Manager_Savable savable;
    public UI_BallList relatedShop;
    public Holder_UIScene shopScene;
    public bool endGamePopup;

    public void SendToInstagram()
    {
        // rewardSkin is zeroed and saved before opening the URL, so both open paths in
        // CheckIfShouldOpen keep the panel hidden afterwards.
        rewardSkin.runtimeValue = 0;
        savable.Save();
        Application.OpenURL(instaURL);
        StartCoroutine(ClosePanelRoutine());
    }

    public IEnumerator ClosePanelRoutine()
    {
        // Both buttons stay disabled through the 0.5 s close animation, so a second press cannot
        // restart it.
        closeButt.interactable = false;
        instaButt.interactable = false;
        selfAnim.SetTrigger(Animator.StringToHash("Close"));

        yield return new WaitForSeconds(0.5f);
        thisPanel.SetActive(false);

        relatedShop.CheckAllGraphics();

        // Only the end-game variant goes on to open the shop scene after closing.
        if(endGamePopup)
        {
            shopScene.OpenScene();
        }
    }

    public void InstaClose()
    {
        thisPanel.SetActive(false);
    }

    public void CheckIfShouldOpen(bool _forced)
    {
        if(!showVar.runtimeValue)
        {
            thisPanel.SetActive(false);
            return;
        }

        if(!_forced)
        {
            // Opens at levels above startLevel that are multiples of repeatLevel, while rewardSkin
            // is positive. For example, with startLevel 5 and repeatLevel 3, levels 6, 9 and 12
            // qualify.
            if(playerLevel.runtimeValue > startLevel && playerLevel.runtimeValue % repeatLevel == 0 && rewardSkin.runtimeValue > 0)
            {

                thisPanel.SetActive(true);
                closeButt.interactable = true;
                instaButt.interactable = true;
            }
            else
            {
                thisPanel.SetActive(false);
            }
        }
        else
        {
            // Forced opening skips the level rules but still needs showVar and a positive
            // rewardSkin.
            if(rewardSkin.runtimeValue > 0)
            {
                thisPanel.SetActive(true);
                closeButt.interactable = true;
                instaButt.interactable = true;
            }
            else
            {
                thisPanel.SetActive(false);
            }
        }
    }
}
