/*
 * Writes an integer into the attached TextMeshProUGUI, adding one first when plusUn is set and
 * using additionalText as a format string when it is not empty.
 */
using UnityEngine;
using TMPro;

public class ConvertIntToText : MonoBehaviour
{
    public string additionalText;
    public bool plusUn;

    [SerializeField] private TextMeshProUGUI selfText;

    private void Awake()
    {
        selfText = GetComponent<TextMeshProUGUI>();
    }

    public void SetBall(int _counter)
    {
        if(plusUn)
        {
            _counter++;
        }
        if (string.IsNullOrEmpty(additionalText))
        {
            selfText.text = string.Format("{0}", _counter.ToString());
        }
        else
        {
            // The count fills the {0} slot, e.g. "Level {0}" with 4 and plusUn shows "Level 5".
            selfText.text = string.Format(additionalText, _counter.ToString());
        }
    }
}
