/*
 * On each click, reloads the active scene by its build index, so every object in the scene is
 * recreated from scratch.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;
using UnityEngine.SceneManagement;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Button_Reload")]
    public class Button_Reload : ButtonBase
    {
        protected override void OnClick ()
        {
            SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
        }
    }
}
