/*
 * Applies the Music and MusicVolume preferences to MusicAudio on load and keeps following them
 * every frame, so a change made in the options screen takes effect right away.
 */
using UnityEngine.SceneManagement;
using UnityEngine; 
 
public class MusicControl : MonoBehaviour 
{ 
    public AudioSource MusicAudio; 
 
    void Awake()
    { 
        if (PlayerPrefs.GetInt("Music") == 0) 
        { 
            MusicAudio.Pause(); 
        } 
        else 
        { 
            MusicAudio.UnPause(); 
            MusicAudio.volume = PlayerPrefs.GetFloat("MusicVolume"); 
        } 
    } 
 
    void Update()
    { 
        // Music 0 pauses, and only exactly 1 resumes.
        if (PlayerPrefs.GetInt("Music") == 0 && MusicAudio.isPlaying) 
        { 
            MusicAudio.Pause(); 
        } 
        else if (PlayerPrefs.GetInt("Music") == 1 && !MusicAudio.isPlaying) 
        { 
            MusicAudio.UnPause(); 
        }

        if (MusicAudio.volume != PlayerPrefs.GetFloat("MusicVolume"))
        {
            MusicAudio.volume = PlayerPrefs.GetFloat("MusicVolume");
        }
    } 
 
}
