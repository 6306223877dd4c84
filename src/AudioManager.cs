/*
 * Looks up a clip by the name of a Music or Effects value and plays it once through the effects
 * source, while Start loops the music source's own clip. Both PlayMusic and PlayEffects go through
 * Play, so muting the effects source silences both kinds of named clips. The two sources are muted
 * separately.
 */
using System.Collections.Generic;
using UnityEngine;
using GameUtil;

/// <summary>
/// Plays the game's sounds: clips named after each Music and Effects value, silent while muted.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioSource effectsSource;
    public AudioSource musicSource;
    public AudioClip[] clips;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        musicSource.loop = true;
        musicSource.Play();
    }

    public void PlayMusic(Music music)
    {
        Play(music.ToString());
    }

    public void PlayEffects(Effects effect)
    {
        Play(effect.ToString());
    }

    void Play(string clipName)
    {
        // Returns before the clip scan, so a muted effects source plays nothing, not even music
        // names.
        if (effectsSource.mute)
        {
            return;
        }
        foreach (AudioClip clip in clips)
        {
            // Every clip with a matching name plays, so duplicate names sound together; an unknown
            // name plays nothing.
            if (clip.name == clipName)
            {
                effectsSource.PlayOneShot(clip);
            }
        }
    }

    public void MuteEffects(bool mute)
    {
        effectsSource.mute = mute;
    }

    public void MuteMusic(bool mute)
    {
        musicSource.mute = mute;
    }
}
