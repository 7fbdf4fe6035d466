using Assests.SDKManager.Scripts.Services.Extentions;
using UnityEngine;

namespace Assests.SDKManager.Scripts.Services.HapticFeedback
{
    /// <summary>
    /// Haptics; both strengths use the phone's one vibration.
    /// </summary>
    public class HapticFeedbackManager : MonoSingleton<HapticFeedbackManager>
    {
        public void ImpactLightHapticFeedback()
        {
            Handheld.Vibrate();
        }

        public void ImpactHeavyHapticFeedback()
        {
            Handheld.Vibrate();
        }
    }
}
