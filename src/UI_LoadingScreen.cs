/*
 * The loading overlay. InstantOpenLoading shows it and CloseLoading hides it.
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
        instance.gameObject.SetActive(true);
    }

    public static void CloseLoading()
    {
        instance.gameObject.SetActive(false);
    }
}
