// Stand-in for Beautify's URP settings (Beautify.Universal): the Beautify volume component keeps the
// values the scripts set (vignetting blink, blur intensity); nothing is drawn. BeautifySettings
// finds it in the profile of _beautifyVolume, or of the first volume whose profile holds one.
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace Beautify.Universal
{
    public class Beautify : VolumeComponent
    {
        public ClampedFloatParameter vignettingBlink { get; } = new ClampedFloatParameter(0f);
        public ClampedFloatParameter blurIntensity { get; } = new ClampedFloatParameter(0f);
    }

    public static class BeautifySettings
    {
        public static Volume _beautifyVolume;

        /// <summary>The Beautify component in use; null when no volume's profile holds one.</summary>
        public static Beautify settings
        {
            get
            {
                if (_beautifyVolume == null)
                    _beautifyVolume = Object.FindObjectsOfType<Volume>().FirstOrDefault(v => v.profile != null && v.profile.TryGet(out Beautify _));
                if (_beautifyVolume == null || _beautifyVolume.profile == null) return null;
                _beautifyVolume.profile.TryGet(out Beautify beautify);
                return beautify;
            }
        }
    }
}
