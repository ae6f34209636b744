using UnityEngine;

/// <summary>
/// Plays the game's sound effects.
/// </summary>
public static class AudioManager
{
    public static void SpawnFx(AudioSource source)
    {
        source.Play();
    }
}
