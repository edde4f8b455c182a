/*
 * Shows and handles one skin button in the ball shop. The skin's relatedVar is its remaining coin
 * price: zero or below means owned and selectable; above zero means locked, and the skin is either
 * bought one coin per click or, when cantBuyWithMoney is set, only offered through the popup that
 * UI_BallList opens. Clicks change the shared playerSkinChoice and coin variables held by
 * UI_BallList.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class UI_Button_Skin : MonoBehaviour
{
    public int skinNumber;
    public Skin_Data relatedSkin;
    public Image selectedSprite;
    public Image skinSprite;
    public TextMeshProUGUI counterText;
    public Image specialIcon;
    public UI_BallList currentBallList;
    public Color[] stateColors;
    public Gradient unlockGrad;
    public GameObject[] objToEnableOnClick;
    int objRotation;
    public void SetupButton(UI_BallList _ballList, int _number, Skin_Data _data)
    {
        currentBallList = _ballList;
        skinNumber = _number;
      
        relatedSkin = _data;
       
        RefreshGraphics();
    }

    /// <summary>
    ///  Check if the relatedSkin matches the current playerSkinChoice.
    /// </summary>
    /// <param name="_current"></param>
    public void CheckSelected(int _current)
    {
        if(relatedSkin.relatedVar.runtimeValue <= 0)
        {
            // An owned skin highlights with stateColors[1] only when its index is the current
            // choice.
            selectedSprite.color = _current == skinNumber ? stateColors[1] : stateColors[0];
        }
        else
        {
            // Locked skins are tinted by remaining price: InverseLerp maps 1 to 0 and 20 or more
            // to 1, so a price of 10 samples the gradient at 9/19, about 0.47.
            selectedSprite.color = unlockGrad.Evaluate(Mathf.InverseLerp(1, 20, relatedSkin.relatedVar.runtimeValue));
            counterText.text = string.Format("{0}", relatedSkin.relatedVar.runtimeValue);
        }
        
        
    }

    /// <summary>
    /// Refresh the sprite/color of this button
    /// </summary>

    public void RefreshGraphics()
    {
        skinSprite.sprite = relatedSkin.skinSprite;


        if (relatedSkin.relatedVar.runtimeValue <= 0)
        {
            counterText.enabled = false;
            skinSprite.enabled = true;
            specialIcon.enabled = false;
        }
        else
        {

            if (relatedSkin.cantBuyWithMoney == false)
            {
                counterText.text = string.Format("{0}", relatedSkin.relatedVar.runtimeValue);
                skinSprite.enabled = false;
                selectedSprite.color = unlockGrad.Evaluate(Mathf.InverseLerp(1, 20, relatedSkin.relatedVar.runtimeValue));
                specialIcon.enabled = false;
            }
            else
            {
                counterText.enabled = false;
                specialIcon.enabled = true;
                skinSprite.enabled = false;
            }
     
        }

    }

    public void OnClickButton()
    {
        if (relatedSkin.relatedVar.runtimeValue <= 0)
        {
            currentBallList.playerSkinChoice.runtimeValue = skinNumber;
            PlayerClick.instance.RefreshCurrentBalls();
            currentBallList.CheckAllSelected();
        }
        else
        {
            if (relatedSkin.cantBuyWithMoney == false)
            {
                // Each click with at least one coin pays one coin off the price; a 3-coin skin
                // takes three clicks and unlocks when the counter reaches 0.
                if (currentBallList.playerCoinVar.runtimeValue >= 1)
                {
                    // We buy it
                    relatedSkin.relatedVar.runtimeValue--;
                    // And we remove money
                    currentBallList.playerCoinVar.RuntimeValue--;
                    currentBallList.AdaptPlayerCoinText();
                    RefreshGraphics();
                    ClickEffect();
                }
            }
            else
            {
                currentBallList.CallInstaPopUp();
            }
            

        }
        
    }

    public void ClickEffect()
    {
        // Cycles round-robin through the effect objects, so repeated clicks trigger animations on
        // different ones.
        objToEnableOnClick[objRotation].GetComponent<Animator>().SetTrigger("Culiku");
        objRotation++;
        if (objRotation >= objToEnableOnClick.Length)
        {
            objRotation = 0;
        }
    }
}
