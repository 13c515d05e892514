using UnityEngine;

/// <summary>
/// Plays the named sounds (Resources "Sounds/name") and the background music, through AudioSources on an object
/// kept across scenes.
/// </summary>
public class SoundPlayer
{
    private static SoundPlayer ins;
    public static SoundPlayer Ins { get { if (ins == null) ins = new SoundPlayer(); return ins; } }

    private AudioSource sfx;
    private AudioSource music;

    private void EnsureSources()
    {
        if (sfx != null)
            return;
        var go = new GameObject("SoundPlayer");
        Object.DontDestroyOnLoad(go);
        sfx = go.AddComponent<AudioSource>();
        music = go.AddComponent<AudioSource>();
        music.loop = true;
    }

    /// <summary>
    /// A looped sound replaces the one playing; the third flag's meaning is not known and it is not used.
    /// </summary>
    public void playSound(string soundName, bool loop = false, bool exclusive = false)
    {
        EnsureSources();
        AudioClip clip = ResourceLoader.Ins.Load<AudioClip>("Sounds/" + soundName, true);
        if (loop)
        {
            sfx.clip = clip;
            sfx.loop = true;
            sfx.Play();
        }
        else
            sfx.PlayOneShot(clip);
    }

    public AudioClip GetCurrentMusic()
    {
        EnsureSources();
        return music.clip;
    }

    /// <summary>
    /// Fades the music out over the first half of the duration, then the new track in.
    /// </summary>
    public void TransitionToMusic(AudioClip clip, float duration)
    {
        EnsureSources();
        LeanTween.cancel(music.gameObject);
        LeanTween.value(music.gameObject, v => music.volume = v, music.volume, 0, duration / 2).setOnComplete(() =>
        {
            music.clip = clip;
            music.Play();
            LeanTween.value(music.gameObject, v => music.volume = v, 0, 1, duration / 2);
        });
    }
}
