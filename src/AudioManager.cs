/*
 * Plays one-shot effects and background music through a few AudioSources, and applies the saved
 * mute flags at start. All six effect clips share the single `sound` source, so starting one cuts
 * off any effect still playing on it. The countdown and lava clips have their own sources. The
 * mute flags are ints under the PlayerPrefs keys BGM and SUD, where 1 means muted and any other
 * value means unmuted.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach whichever AudioManager woke last.
    /// </summary>
    public static AudioManager Instance;  

    public AudioSource sound = new AudioSource();
    public List<AudioClip> soundClip = new List<AudioClip>();
    public AudioSource BGM = new AudioSource();
    public AudioSource lavaCome = new AudioSource();
    public AudioSource countDown = new AudioSource();

    private void Awake()
    {
        Instance = this;     
    }

    // Use this for initialization
    void Start()
    {
        musicMute(PlayerPrefs.GetInt("BGM", 0));
        soundMute(PlayerPrefs.GetInt("SUD", 0));
    }

    #region sound
    public void btnClkSoundPlay()
    {

        sound.volume = 1;
        sound.pitch = 1;
        // Clip slots are fixed by position (0 button, 1 jump, 2 cube, 3 land, 4 death, 5 over), so
        // the list needs at least six clips.
        sound.clip = soundClip[0];
        sound.Play();
        sound.loop = false;

    }
    public void jumpSoundPlay()
    {

        sound.volume = 1;
        sound.pitch = 1;
        sound.clip = soundClip[1];
        sound.Play();
        sound.loop = false;

    }
    public void cubeSoundPlay()
    {

        sound.volume = 1;
        sound.pitch = 1;
        sound.clip = soundClip[2];
        sound.Play();
        sound.loop = false;

    }
    public void landSoundPlay()
    {

        sound.volume = 1;
        sound.pitch = 1;
        sound.clip = soundClip[3];
        sound.Play();
        sound.loop = false;

    }
    public void deathSoundPlay()
    {
        sound.volume = 1;
        sound.pitch = 1;
        sound.clip = soundClip[4];
        sound.Play();
        sound.loop = false;

    }
    public void overSoundPlay()
    {
        sound.volume = 1;
        sound.pitch = 1;
        sound.clip = soundClip[5];
        sound.Play();
        sound.loop = false;

    }
    public void countDownSoundPlay()
    {
        countDown.volume = 1;
        countDown.Play();
        countDown.loop = false;
    }
    public void lavaComeSoundPlay()
    {
        lavaCome.volume = 1;
        lavaCome.pitch = 1;
        lavaCome.Play();
        lavaCome.loop = false;
    }
    public void soundMute(int isMute)
    {
        if (isMute == 1)
        {
            sound.mute = true;
            lavaCome.mute = true;
            countDown.mute = true;
        }
        else {
            sound.mute = false;
            lavaCome.mute = false;
            countDown.mute = false;
        }
    }

    public void musicMute(int isMute)
    {
        if (isMute == 1)
        {
            // Stop rather than Pause, so unmuting restarts the music from the start.
            BGM.Stop();
            BGM.mute = true;
        }
        else {
            BGM.mute = false;
            BGM.Play();
            // Music resumes at a tenth of full volume.
            BGM.volume = 0.1f;
        }
    }
    #endregion
}
