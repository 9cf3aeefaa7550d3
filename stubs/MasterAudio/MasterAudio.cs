// Stand-in for the Master Audio package: the music and sound volumes, and one-shot sounds that
// are counted by name (nothing is heard here).
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
    public static float PlaylistMasterVolume = 1;
    public static float MasterVolumeLevel = 1;
    public static readonly Dictionary<string, int> PlayedSounds = new Dictionary<string, int>();

    public static void PlaySoundAndForget(string sound, float volume = 1, float pitch = 1, float delay = 0)
    {
        int count;
        PlayedSounds.TryGetValue(sound, out count);
        PlayedSounds[sound] = count + 1;
    }
}
