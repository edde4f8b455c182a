/*
 * Draws the level progress bar. CreateLevelImages destroys earlier markers, then either shows the
 * boss image alone or spawns one dot per level part plus a destination marker.
 * AdaptCurrentCompletion then colors and sizes those dots for the current phase. It works on the
 * dots held in listOfLevelImages, so it has nothing to recolor until CreateLevelImages has filled
 * that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_LevelCounter : MonoBehaviour
{
    public List<Image> listOfLevelImages = new List<Image>();
    public Image levelImage;
    public Image destImage;
    public GameObject bossImage;
    public GameObject levelTextObj;
    public RectTransform parentRT;
    public Image destImageIG;

    /// <summary>
    /// Index 0 colors reached parts, index 1 colors parts not yet reached.
    /// </summary>
    public Color[] activeColors;

    public Variable_Int numberOfLevelParts;
    public Variable_Int currentPhase;
    public Variable_Int bossMode;

    public void AdaptCurrentCompletion(int _current)
    {
        for (int i = 0; i < listOfLevelImages.Count; i++)
        {
            // Parts up to and including the current one count as reached: with 4 parts and
            // _current 1, dots 0 and 1 take activeColors[0] and dots 2 and 3 take activeColors[1].
            if (i <= _current)
            {
                listOfLevelImages[i].color = activeColors[0];
            }
            else
            {
                listOfLevelImages[i].color = activeColors[1];
            }

            // Only the current dot is enlarged to 40; all others are set back to 25.
            if(i == _current)
            {
                listOfLevelImages[i].GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
            }
            else
            {
                listOfLevelImages[i].GetComponent<RectTransform>().sizeDelta = new Vector2(25, 25);
            }
        }
    }

    void DestroyCurrentImages()
    {
        if (destImageIG != null)
        {
            Destroy(destImageIG.gameObject);
        }

        for (int i = 0; i < listOfLevelImages.Count; i++)
        {
            if (listOfLevelImages[i] != null)
            {
                Destroy(listOfLevelImages[i].gameObject);
            }
        }

        listOfLevelImages.Clear();
    }

    public void CreateLevelImages()
    {
        DestroyCurrentImages();

        if(Raycaster.instance.IsThisBossMode() == true)
        {
            bossImage.SetActive(true);
            levelTextObj.SetActive(false);
            // Boss mode leaves no dots at all, since the old ones were already destroyed above.
            return;
        }
        else
        {
            bossImage.SetActive(false);
            levelTextObj.SetActive(true);
        }

        for (int i = 0; i < numberOfLevelParts.runtimeValue; i++)
        {
            Image newImage = Instantiate(levelImage, parentRT);

            RectTransform rt = newImage.GetComponent<RectTransform>();
            // Dots are spaced 60 units apart, starting at the parent's origin.
            rt.anchoredPosition = new Vector2(60 * i, 0);

            listOfLevelImages.Add(rt.GetComponent<Image>());
        }

        // With zero parts no destination marker is made and the colors are not refreshed.
        if (numberOfLevelParts.runtimeValue > 0)
        {
            Image newDestImage = Instantiate(destImage, parentRT);
            RectTransform rt2 = newDestImage.GetComponent<RectTransform>();
            // The marker sits 20 units past where the next dot would go; with 4 parts it lands at
            // 260.
            rt2.anchoredPosition = new Vector2(60 * numberOfLevelParts.runtimeValue + 20, 0);
            destImageIG = rt2.GetComponent<Image>();

            AdaptCurrentCompletion(currentPhase.runtimeValue);
        }
    }
}
