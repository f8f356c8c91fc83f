/*
 * Keeps the assigned AudioSource in step with the saved effects settings. Awake applies them once,
 * and Update reapplies them every frame so a change made while the scene runs takes effect.
 */
using UnityEngine;

public class EffectsControl : MonoBehaviour {

    public AudioSource EffectsAudio;

    void Awake()
    {
        if (PlayerPrefs.GetInt("Effects") == 0)
            EffectsAudio.mute = true;
        else
            EffectsAudio.volume = PlayerPrefs.GetFloat("EffectsVolume");
    }

    void Update()
    {
        // Only 0 and 1 change the mute state; any other saved value leaves it as it is. The volume
        // check below runs either way.
        if (PlayerPrefs.GetInt("Effects") == 0 && !EffectsAudio.mute)
            EffectsAudio.mute = true;

        else if (PlayerPrefs.GetInt("Effects") == 1 && EffectsAudio.mute)
        {
            EffectsAudio.mute = false;
            EffectsAudio.volume = PlayerPrefs.GetFloat("EffectsVolume");
        }

        if (EffectsAudio.volume != PlayerPrefs.GetFloat("EffectsVolume"))
            EffectsAudio.volume = PlayerPrefs.GetFloat("EffectsVolume");
    }
}
