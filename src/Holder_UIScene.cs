/*
 * One screen of the UI (menu, game, end, shop, shapes, game over), made of its sub-canvases.
 * OpenScene closes the sub-canvases of the screen that was open and then opens its own.
 */
using UnityEngine;

public class Holder_UIScene : MonoBehaviour
{
    public UI_SubCanvas[] subCanvases;

    private static Holder_UIScene currentScene;

    public void OpenScene()
    {
        if (currentScene != null)
        {
            currentScene.CloseScene();
        }

        currentScene = this;

        for (int i = 0; i < subCanvases.Length; i++)
        {
            subCanvases[i].OpenSub();
        }
    }

    void CloseScene()
    {
        for (int i = 0; i < subCanvases.Length; i++)
        {
            subCanvases[i].CloseSub();
        }
    }
}
