/*
 * A haptic feedback asset: PlayHaptic vibrates the phone.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New_Haptic", menuName = "Holders/Haptic")]
public class Holder_Haptic : ScriptableObject
{
    public void PlayHaptic()
    {
        Handheld.Vibrate();
    }
}
