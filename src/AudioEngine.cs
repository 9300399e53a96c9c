/*
 * Sound player reached through a static instance: the first constructed AudioEngine stores itself,
 * and Instance creates one with new if none exists yet. Each Play method passes one
 * inspector-assigned AudioSource to _PlaySound. _PlaySound plays nothing when that source is
 * unassigned or Mute is set.
 */
using UnityEngine;

public class AudioEngine : MonoBehaviour {

    public AudioSource AudioClick;
    public AudioSource AudioTransitionShow;
    public AudioSource AudioTransitionHide;
    public AudioSource AudioAlert;
    public bool Mute;

    public AudioEngine()
    {
        if (_INSTANCE == null)
        {
            _INSTANCE = this;
        }
        else
        {
            // A second construction leaves the first instance in place and only logs this error.
            Debug.LogError("AudioEngine :: Error");
        }
    }

    private static AudioEngine _INSTANCE;
    public static AudioEngine Instance
    {
        get
        {
            if (_INSTANCE == null)
            {
                _INSTANCE = new AudioEngine();
            }

            return _INSTANCE;
        }
    }

    public void PlayClick()
    {
        _PlaySound(this.AudioClick);
    }

    public void PlayTransitionShow()
    {
        _PlaySound(this.AudioTransitionShow);
    }

    public void PlayTransitionHide()
    {
        _PlaySound(this.AudioTransitionHide);
    }

    public void PlayAlert()
    {
        _PlaySound(this.AudioAlert);
    }

    private void _PlaySound(AudioSource audio)
    {
        if (audio == null || this.Mute) return;
        audio.Play();
    }
}
