/*
 * The loading overlay. InstantOpenLoading shows it and CloseLoading hides it; both do nothing when
 * the scene has no loading screen.
 */
using UnityEngine;

public class UI_LoadingScreen : MonoBehaviour
{
    private static UI_LoadingScreen instance;

    private void Awake()
    {
        instance = this;
    }

    public static void InstantOpenLoading()
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(true);
        }
    }

    public static void CloseLoading()
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(false);
        }
    }
}
