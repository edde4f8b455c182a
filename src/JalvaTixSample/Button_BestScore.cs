/*
 * Rebuilds the label every frame as the prefix plus JalvaTix.BestScore, so score changes show
 * without any listener. textComponent is assigned in the Inspector.
 */
#define DEBUG_LOG_ENABLED
using UnityEngine;
using UnityEngine.UI;
using Juicy;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Button_BestScore")]
    public class Button_BestScore : MonoBehaviour
    {
        public Text textComponent;
        public string prefix = "Best Score = ";
        
        private void Update ()
        {
            UpdateDisplay ();
        }

        private void UpdateDisplay ()
        {
            textComponent.text = prefix + JalvaTix.BestScore;
        }
    }
}
