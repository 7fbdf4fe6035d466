using System.Collections.Generic;
using Core.Utils;
using UnityEngine;

namespace Core.Audio
{
    /// <summary>
    /// Plays named clips (Resources "Audio/" + name) on numbered channels, one AudioSource each,
    /// created on first use.
    /// </summary>
    public class AudioManager : MonoSingleton<AudioManager>
    {
        private readonly Dictionary<int, AudioSource> m_channels = new Dictionary<int, AudioSource>();

        protected override void Init()
        {
        }

        private AudioSource GetChannel(int channel)
        {
            AudioSource source;
            if (!m_channels.TryGetValue(channel, out source) || source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                m_channels[channel] = source;
            }
            return source;
        }

        private static AudioClip GetClip(string clipName)
        {
            return Resources.Load<AudioClip>("Audio/" + clipName);
        }

        /// <summary>
        /// Loops the clip on the channel, replacing what it played.
        /// </summary>
        public void Play(string clipName, int channel = 0)
        {
            AudioSource source = GetChannel(channel);
            source.clip = GetClip(clipName);
            source.loop = true;
            source.Play();
        }

        public void Stop(int channel)
        {
            AudioSource source;
            if (m_channels.TryGetValue(channel, out source) && source != null)
            {
                source.Stop();
            }
        }

        /// <summary>
        /// Plays the clip once on the channel, over what it is playing.
        /// </summary>
        public void PlayOneShot(string clipName, int channel = 0, float volume = 1f)
        {
            GetChannel(channel).PlayOneShot(GetClip(clipName), volume);
        }
    }
}
