/*
 * Plays background music and sound effects loaded from Resources. Whether each one plays is set by
 * two flags copied from UIGameConfig when the singleton wakes. Music uses one looping child
 * AudioSource. Each sound effect name gets its own child AudioSource, created on first play and
 * cached by name so later calls reuse it. SetBGM and SetAudioClip change the flags at runtime and
 * stop what is playing when a flag turns off.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameUI
{
    /// <summary>
    /// 声音管理：背景音乐与音效，按设置（UIGameConfig）开关
    /// </summary>
    public class GameAudioManager : UISingletonBase<GameAudioManager>
    {
        private AudioSource m_BGMSource;
        private Dictionary<string, AudioSource> m_ClipSources = new Dictionary<string, AudioSource>();
        private bool m_IsPlayBGM;
        private bool m_IsPlayAudios;

        protected override void Awake()
        {
            base.Awake();
            m_BGMSource = CreateSource("BGM");
            m_BGMSource.loop = true;
            // UIGameConfig must already have its instance when this Awake runs, because the
            // starting switch states are read from it here.
            m_IsPlayBGM = UISingletonBase<UIGameConfig>.Instance.IsPlayBGM;
            m_IsPlayAudios = UISingletonBase<UIGameConfig>.Instance.IsPlayAudios;
        }

        AudioSource CreateSource(string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(transform);
            return go.AddComponent<AudioSource>();
        }

        /// <summary> 播放背景音乐（名字为界面名） </summary>
        public void PlayBGM(string name)
        {
            // The clip is assigned even while music is off, so a later SetBGM(true) has a clip to
            // start.
            m_BGMSource.clip = Resources.Load<AudioClip>("Audio/BGM/" + name);
            if (m_IsPlayBGM)
                m_BGMSource.Play();
        }

        /// <summary> 播放音效 </summary>
        public void PlayClip(string name)
        {
            // With effects off nothing is loaded or cached, so a name gets its source only when
            // first played after effects are back on.
            if (!m_IsPlayAudios)
                return;
            AudioSource source;
            if (!m_ClipSources.TryGetValue(name, out source))
            {
                source = CreateSource(name);
                source.clip = Resources.Load<AudioClip>("Audio/" + name);
                m_ClipSources.Add(name, source);
            }
            source.Play();
        }

        /// <summary> 停止音效 </summary>
        public void StopAudio(string name)
        {
            AudioSource source;
            if (m_ClipSources.TryGetValue(name, out source))
                source.Stop();
        }

        /// <summary> 背景音乐开关 </summary>
        public void SetBGM(bool state)
        {
            m_IsPlayBGM = state;
            if (!state)
                m_BGMSource.Stop();
            else if (!m_BGMSource.isPlaying && m_BGMSource.clip != null)
                m_BGMSource.Play();
        }

        /// <summary> 音效开关 </summary>
        public void SetAudioClip(bool state)
        {
            m_IsPlayAudios = state;
            if (!state)
            {
                foreach (AudioSource source in m_ClipSources.Values)
                    source.Stop();
            }
        }
    }
}
