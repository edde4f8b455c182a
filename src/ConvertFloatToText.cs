/*
 * Drives a percentage label and a progress bar: UpdatePercent sets the text and a fill target, and
 * Update raises the bar's fill by 0.01 per frame until it passes that target. When the percent
 * first reaches PlayerClick.victoryRatio, hasInvoked is set, the target becomes full, and a
 * coroutine later shows "100%", the full color, reflet and the finish text. If the target is then
 * full and PlayerClick.instance.shouldFall is set, On100Percent plays the haptic and shows
 * "Victory!" on the last level part or "Success!" on earlier ones, and clears hasInvoked.
 * ResetVictoryState returns bar, color and label to 0%.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ConvertFloatToText : MonoBehaviour
{

    private TextMeshProUGUI tmpPro;
    public Variable_Int ballCounter;
    public Image progressBar;
    public Color baseProgressColor;
    public Color fullProgressColor;
    public GameObject victoryText;
    public GameObject ballCounterImage;
    public GameObject psToPlay;
    public GameObject reflet;
    public GameObject finishBallText;

    public GameObject targetObject;

    public Holder_Haptic victoryHaptic;
    /// <summary>
    /// Fill level the bar climbs toward in Update; crossing the victory ratio raises it to 1.
    /// </summary>
    float fillToAim;
    /// <summary>
    /// Set when the victory ratio is first crossed so the finish coroutine starts once; cleared by
    /// On100Percent.
    /// </summary>
    bool hasInvoked;


    // Start is called before the first frame update
    void Awake()
    {
        tmpPro = GetComponent<TextMeshProUGUI>();
        progressBar.fillAmount = 0f;
        reflet.SetActive(false);
        ballCounterImage.SetActive(false);
        finishBallText.SetActive(false);
        hasInvoked = false;
    }

    public void UpdateTargetObject()
    {
        // Puts the marker at victoryRatio of the bar's width, 100 units below it; a 600-wide bar
        // with ratio 0.8 gives x = 480.
        targetObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(progressBar.GetComponent<RectTransform>().sizeDelta.x * PlayerClick.victoryRatio, -100.0f, 0f);
    }

    public void UpdatePercent(float _percent)
    {
        // The label rounds to whole percent, e.g. 0.834 shows "83%".
        string s = Mathf.RoundToInt(_percent * 100).ToString();
        s = s + "%";
        // On first crossing, the percent is forced to 1 so the bar fills completely, and the label
        // is left for the coroutine to set; later calls, with hasInvoked still set, show the
        // rounded value again.
        if (_percent >= PlayerClick.victoryRatio && !hasInvoked)
        {
            hasInvoked = true;
            _percent = 1.0f;
            StartCoroutine(DelayFinishBallText());
            
        }
        else
        {
            tmpPro.text = s;
        }
        fillToAim = _percent;
        // Reached through the forced 1 above or a caller passing exactly 1.
        if (_percent == 1.0f && PlayerClick.instance.shouldFall)
        {
            On100Percent();
        }
    }
    
    IEnumerator DelayFinishBallText()
    {
        // The wait grows with the colored-ball count: 40 balls wait 1 second.
        float delay = PlayerClick.instance.totalCounterOfColoredBalls * 0.025f;
        yield return new WaitForSeconds(delay);
        tmpPro.text = "100%";
        progressBar.color = fullProgressColor;
        reflet.SetActive(true);
        finishBallText.SetActive(true);
    }

    void Update()
    {
        // The bar only moves upward; a lower target leaves it where it is until ResetVictoryState
        // zeroes it.
        if (progressBar.fillAmount <= fillToAim)
        {
            progressBar.fillAmount = progressBar.fillAmount + 0.01f;
        }
    }


    void On100Percent()
    {
        // Clearing the gate lets a later crossing of the ratio start the finish again.
        hasInvoked = false;
        victoryHaptic.PlayHaptic();
        // Equal phase and part counts mark the last part of the level.
        if (Raycaster.instance.gamePhase.runtimeValue == Raycaster.instance.nbOfLevelParts.runtimeValue)
        {
            victoryText.GetComponent<TextMeshProUGUI>().text = "Victory!";
            victoryText.SetActive(true);
            if(ballCounter.runtimeValue > 0 && !PlayerClick.instance.isChestEnding.runtimeValue)
            {
                print("AFFICHAGE BALL COUNTER");
                // Each remaining ball is worth 1000 points, e.g. 3 balls show "+3000 Points!".
                int score = ballCounter.runtimeValue * 1000;
                ballCounterImage.GetComponent<TextMeshProUGUI>().text = ballCounter.runtimeValue + " Balls left" + "\n +" + score + " Points!";
                ballCounterImage.SetActive(true);
            }
            GameObject b = Instantiate(psToPlay);
            // Parented under the camera axis, the particle object sits 10 units ahead and 3 below
            // in that axis's local space.
            b.transform.parent = PlayerClick.instance.CameraAxis;
            b.transform.localPosition = new Vector3(0, -3, 10);
        }
        else
        {
            victoryText.GetComponent<TextMeshProUGUI>().text = "Success!";
            victoryText.SetActive(true);
        }

    }
    /// <summary>
    /// Returns fill target, bar fill, color, reflet and label to the starting state and hides the
    /// victory text.
    /// </summary>
    public void ResetVictoryState()
    {
        fillToAim = 0f;
        progressBar.fillAmount = 0f;
        victoryText.SetActive(false);
        progressBar.color = baseProgressColor;
        reflet.SetActive(false);
        tmpPro.text = "0%";
    }
}
