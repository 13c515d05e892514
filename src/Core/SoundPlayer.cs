using System;
using UnityEngine;

/// <summary>
/// Plays the named sounds and the background music.
/// </summary>
public class SoundPlayer
{
    private static SoundPlayer ins;
    public static SoundPlayer Ins { get { if (ins == null) ins = new SoundPlayer(); return ins; } }

    public void playSound(string soundName, bool loop = false, bool exclusive = false)
    {
        throw new NotImplementedException();
    }

    public AudioClip GetCurrentMusic()
    {
        throw new NotImplementedException();
    }

    public void TransitionToMusic(AudioClip clip, float duration)
    {
        throw new NotImplementedException();
    }
}
