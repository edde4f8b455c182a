/*
 * Expands or collapses a vertical button menu by animating the layout group's spacing between minR
 * and maxR over 0.2 s. SelectRoutine picks the direction from isDeploy, and the base button is
 * disabled during the tween so two animations cannot overlap. Sub-buttons stay non-interactable
 * while the menu moves, accept clicks only once it is deployed, and have their sprites hidden
 * after a collapse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UI_Element_PopUp : MonoBehaviour
{
    public bool isDeploy;
    public int minR;
    public int maxR;
    public Button[] arrayOfSubButts;
    public Image[] arrayOfSprites;
    public Image[] arrayOfSprites2;
    public Button baseButt;
    public VerticalLayoutGroup vertGroup;

    public void SelectRoutine()
    {
        
        if (isDeploy)
        {
            StartCoroutine(ShrinkRoutine());
        }
        else
        {
            StartCoroutine(DeployRoutine());
        }
    }

    IEnumerator DeployRoutine()
    {
        Debug.Log("Starting deploy Routine");
        baseButt.interactable = false;
        SubButtState(false, true);
        float _baseTime = 0;
        float _deployTime = 0.2f;
        while(_baseTime < _deployTime)
        {
            vertGroup.spacing = Mathf.Lerp(minR, maxR, _baseTime / _deployTime);
            _baseTime += Time.deltaTime;
            yield return null;
        }
        // Snaps to the end value, because the loop stops once 0.2 s have passed, before the lerp
        // reaches 1.
        vertGroup.spacing = maxR;
        isDeploy = true;
        SubButtState(true, true);
        baseButt.interactable = true;
    }

    IEnumerator ShrinkRoutine()
    {
        baseButt.interactable = false;
        SubButtState(false, true);
        float _baseTime = 0;
        float _deployTime = 0.2f;
        while (_baseTime < _deployTime)
        {
            vertGroup.spacing = Mathf.Lerp(maxR,minR, _baseTime / _deployTime);
            _baseTime += Time.deltaTime;
            yield return null;
        }
        vertGroup.spacing = minR;
        isDeploy = false;
        SubButtState(false, false);
        baseButt.interactable = true;
    }

    /// <summary>
    /// Collapses at once, with no animation.
    /// </summary>
    public void InstantShrink()
    {
        SubButtState(false, false);
        vertGroup.spacing = minR;
        isDeploy = false;
        baseButt.interactable = true;
    }

    void SubButtState(bool _interState, bool _gloState)
    {
        // All three arrays are indexed together, so both sprite arrays need at least as many
        // entries as arrayOfSubButts.
        for (int i = 0; i < arrayOfSubButts.Length; i++)
        {
            arrayOfSubButts[i].interactable = _interState;
            arrayOfSprites[i].enabled = _gloState;
            arrayOfSprites2[i].enabled = _gloState;
        }
    }
}
