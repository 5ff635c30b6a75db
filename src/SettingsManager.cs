using UnityEngine;
using UnityEngine.Audio;

/// <summary>A script in charge of updating the mixer volumes. Sliders call the update volume functions.</summary>
public class SettingsManager : MonoBehaviour
{
    /// <summary>Audio mixer that holds the Main audio and handles the Master volume</summary>
    private AudioMixer masterAudio;
    /// <summary>Audio mixer that holds the Secondary audio and handles the effects volume.</summary>
    private AudioMixer effectsAudio;

    /// <summary>At runtime, load the two mixers and associate values to the local variables.</summary>
    private void Start()
    {
        // Both mixers must sit in a Resources folder under these names and expose a "volume"
        // parameter.
        masterAudio = Resources.Load<AudioMixer>("Master");
        effectsAudio = Resources.Load<AudioMixer>("Effects");
    }

    /// <summary>Function provided to set the main audio volume via a slider in the scene. The slider value is converted to decibels with Log10.</summary>
    /// <param name="volume">float between 0 and 1 that represents a percentage. Must be above 0, otherwise the Mathf.Log10 function is broken.</param>
    public void SetMasterVolume(float volume)
    {
        // Converts a linear 0..1 value to decibels: 0.5 gives about -6 dB, 1 gives 0 dB, 0.0001
        // gives -80 dB. Zero gives negative infinity.
        masterAudio.SetFloat("volume", Mathf.Log10(volume) * 20);
    }

    /// <summary>Function provided to set the effects audio volume via a slider in the scene. The slider value is converted to decibels with Log10.</summary>
    /// <param name="volume">float between 0 and 1 that represents a percentage. Must be above 0, otherwise the Mathf.Log10 function is broken.</param>
    public void SetEffectsVolume(float volume)
    {
        effectsAudio.SetFloat("volume", Mathf.Log10(volume) * 20);

    }
}
