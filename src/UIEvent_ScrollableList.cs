/*
 * Scrolls a list's content vertically. The scroll is the content's anchoredPosition.y, kept
 * between 0 (top) and the content's height. ScrollMenu takes Manager_PlayerInput's clamped delta,
 * whose y is the finger's upward movement negated, so the content follows the finger.
 */
using UnityEngine;

public class UIEvent_ScrollableList : MonoBehaviour
{
    public RectTransform content;

    public void SetUpScrollable(float _start)
    {
        SetScroll(_start);
    }

    public void ScrollMenu(Vector3 _delta)
    {
        SetScroll(content.anchoredPosition.y - _delta.y);
    }

    void SetScroll(float _scroll)
    {
        float _max = Mathf.Max(0f, content.sizeDelta.y);
        Vector2 _pos = content.anchoredPosition;
        _pos.y = Mathf.Clamp(_scroll, 0f, _max);
        content.anchoredPosition = _pos;
    }
}
