/*
 * One part of a UI screen. OpenSub shows it and returns its height, CloseSub hides it. UI_BallList
 * and UI_ShapeList build on it.
 */
using UnityEngine;

public class UI_SubCanvas : MonoBehaviour
{
    private RectTransform selfRectTransform;

    public RectTransform SelfRectTransform
    {
        get
        {
            if (selfRectTransform == null)
            {
                selfRectTransform = GetComponent<RectTransform>();
            }
            return selfRectTransform;
        }
    }

    public virtual void SetupSub()
    {

    }

    public virtual float OpenSub()
    {
        gameObject.SetActive(true);
        return SelfRectTransform.rect.height;
    }

    public virtual void CloseSub()
    {
        gameObject.SetActive(false);
    }
}
