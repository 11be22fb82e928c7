/*
 * Declares the audio service contract. It covers playing a clip by id and picking a random clip
 * from a weighted map. It also covers checking, timing and stopping playback by category, setting
 * volume overall or per category, per-battle collection flags with a reset, a switch for all
 * sounds, and control of game music.
 */
using System.Collections.Generic;

namespace StaRTS.Audio
{
    public interface IAudioManager
    {
        string GetRandomClip(Dictionary<string, int> clips);

        float PlayAudio(string id);

        bool IsPlaying(AudioCategory category);

        bool IsPlaying(AudioCategory category, string id);

        float GetClipLength(AudioCategory category);

        void Stop(AudioCategory category);

        void SetVolume(float volume);

        void SetVolume(AudioCategory category, float volume);

        void ResetBattleAudioFlags();

        bool GetBattleAudioFlag(AudioCollectionType type);

        void SetBattleAudioFlag(AudioCollectionType type);

        void ToggleAllSounds(bool enabled);

        void CheckDevicePlayingMusic();

        void SetMusicPlaying(bool playGameMusic);
    }
}
