using StaRTS.Utils.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Audio
{
    /// <summary>
    /// Plays sounds by id on one audio source a category: ids starting "music_" are music, the rest
    /// effects. Sounds are art: each is a blank clip of a second named for its id. A source's volume is the
    /// overall volume times its category's; sounds switched off, or music while the game's music is
    /// off, are muted.
    /// </summary>
    public class AudioManager : IAudioManager
    {
        private const string MUSIC_PREFIX = "music_";

        private const float BLANK_CLIP_LENGTH = 1f;

        private readonly Dictionary<AudioCategory, AudioSource> sources = new Dictionary<AudioCategory, AudioSource>();

        private readonly Dictionary<AudioCategory, float> volumes = new Dictionary<AudioCategory, float>();

        private readonly HashSet<AudioCollectionType> battleAudioFlags = new HashSet<AudioCollectionType>();

        private readonly System.Random random = new System.Random();

        private float volume = 1f;

        private bool soundsEnabled = true;

        private bool musicPlaying = true;

        public AudioManager()
        {
            Service.Set<IAudioManager>(this);
            GameObject gameObject = new GameObject("AudioManager");
            foreach (AudioCategory category in Enum.GetValues(typeof(AudioCategory)))
            {
                this.sources[category] = gameObject.AddComponent<AudioSource>();
                this.volumes[category] = 1f;
            }
        }

        /// <summary>One of the clip ids, each as likely as its weight.</summary>
        public string GetRandomClip(Dictionary<string, int> clips)
        {
            int total = 0;
            foreach (int weight in clips.Values)
            {
                total += weight;
            }
            int pick = this.random.Next(total);
            foreach (KeyValuePair<string, int> clip in clips)
            {
                pick -= clip.Value;
                if (pick < 0)
                {
                    return clip.Key;
                }
            }
            return null;
        }

        /// <summary>Plays the sound in place of what its category played; gives its length.</summary>
        public float PlayAudio(string id)
        {
            AudioSource source = this.sources[id.StartsWith(MUSIC_PREFIX) ? AudioCategory.Music : AudioCategory.Effect];
            source.clip = new AudioClip { name = id, length = BLANK_CLIP_LENGTH };
            source.Play();
            return source.clip.length;
        }

        public bool IsPlaying(AudioCategory category)
        {
            return this.sources[category].isPlaying;
        }

        public bool IsPlaying(AudioCategory category, string id)
        {
            return this.IsPlaying(category) && this.sources[category].clip.name == id;
        }

        public float GetClipLength(AudioCategory category)
        {
            AudioClip clip = this.sources[category].clip;
            return (clip == null) ? 0f : clip.length;
        }

        public void Stop(AudioCategory category)
        {
            this.sources[category].Stop();
        }

        public void SetVolume(float volume)
        {
            this.volume = volume;
            this.Apply();
        }

        public void SetVolume(AudioCategory category, float volume)
        {
            this.volumes[category] = volume;
            this.Apply();
        }

        public void ResetBattleAudioFlags()
        {
            this.battleAudioFlags.Clear();
        }

        public bool GetBattleAudioFlag(AudioCollectionType type)
        {
            return this.battleAudioFlags.Contains(type);
        }

        public void SetBattleAudioFlag(AudioCollectionType type)
        {
            this.battleAudioFlags.Add(type);
        }

        public void ToggleAllSounds(bool enabled)
        {
            this.soundsEnabled = enabled;
            this.Apply();
        }

        /// <summary>The game's music gives way while the device plays its own.</summary>
        public void CheckDevicePlayingMusic()
        {
            this.SetMusicPlaying(!AudioSettings.otherAudioPlaying);
        }

        public void SetMusicPlaying(bool playGameMusic)
        {
            this.musicPlaying = playGameMusic;
            if (!playGameMusic)
            {
                this.Stop(AudioCategory.Music);
            }
            this.Apply();
        }

        private void Apply()
        {
            foreach (KeyValuePair<AudioCategory, AudioSource> source in this.sources)
            {
                source.Value.volume = this.volume * this.volumes[source.Key];
                source.Value.mute = !this.soundsEnabled || (source.Key == AudioCategory.Music && !this.musicPlaying);
            }
        }
    }
}
