/*
 * Loads every audio clip through ResManager into named groups and creates one AudioSource child
 * per AudioSourceType, then plays, stops and sets volume on those sources by enum name. Setup runs
 * once, when the singleton is created: clips are grouped first, then sources are built from a
 * prefab, and every play method reads both dictionaries. Clips whose names share the text before
 * the first underscore form one group, and callers choose an index into it. A name without an
 * underscore forms a one-clip group. The fading overload cancels every coroutine running on this
 * manager before it starts a new fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using QFramework;
using ZallaVexFramework.Base;

namespace BlackHole.Managers
{
    public class SoundManager : MonoSingleton<SoundManager> {
        /// <summary>
        /// Group key is the clip name up to the first underscore, or the whole name when it has
        /// none.
        /// </summary>
        Dictionary<string, List<AudioClip>> audioDict;
        /// <summary>
        /// One source per AudioSourceType, keyed by the enum member's name so lookups can use
        /// sourceType.ToString().
        /// </summary>
        Dictionary<string, AudioSource> sourceDict;
        /// <summary>
        /// Enum names in declaration order; StopAllSfx and AdjustSfxVolume walk sourceDict through
        /// this array.
        /// </summary>
        string[] sourceTypeStrings;
        GameObject sourcePrefab;
        public int pitchLevelAmount = 7;
        float pitchPerLevel;
        float basePitch;

        private SoundManager()
        {

        }

        /// <summary>
        /// Both dictionaries are built here, so no play, stop or volume method can be used before
        /// singleton init has run.
        /// </summary>
        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            Initialize();
        }

        private void Initialize()
        {
            LoadAudioClips();
            AddAudioSources();
        }

        private void LoadAudioClips()
        {
            // Grouping only works if clips sharing a prefix are adjacent in the loaded array, and
            // each prefix or plain name must be unique, because Dictionary.Add throws on a
            // repeated key.
            audioDict = new Dictionary<string, List<AudioClip>>();
            AudioClip[] clips = ResManager.LoadAllRes<AudioClip>(ResType.Audio);
            string clipName = null;

            for(int i = 0; i < clips.Length; i++)
            { 
                if (clips[i].name.Contains("_"))
                {
                    List<AudioClip> tempList = new List<AudioClip>();
                    // Example: "Hit_1", "Hit_2", "Jump" in that order give "Hit" → [Hit_1, Hit_2]
                    // and "Jump" → [Jump].
                    string[] strClip = clips[i].name.Split(new char[] { '_' });
                    clipName = strClip[0];

                    // The current clip is always added, then the loop keeps taking clips while the
                    // next one has the same prefix; it exits with i one past the run.
                    do
                    {
                        tempList.Add(clips[i]);
                        i++;
                    } while ( (i < clips.Length) && (clips[i].name.Split(new char[] { '_' }))[0] == clipName);

                    audioDict.Add(strClip[0], tempList);
                    // Steps back one so the outer loop's i++ lands on the first clip after the run
                    // instead of skipping it.
                    i -= 1;
                }
                else
                {
                    List<AudioClip> tempList = new List<AudioClip>() { clips[i] };
                    audioDict.Add(clips[i].name, tempList);
                }
            }
        }

        private void AddAudioSources()
        {
            sourcePrefab = ResManager.LoadRes<GameObject>(ResType.AudioPrefab, "AudioSource_Default");
            sourceDict = new Dictionary<string, AudioSource>();
            sourceTypeStrings = Enum.GetNames(typeof(AudioSourceType));
            
            for (int i = 0; i < sourceTypeStrings.Length; i++)
            {
                // Each copy is parented under this manager and named after its enum member, so
                // source names match the keys used below.
                GameObject sourcePrefabInstance = Instantiate(sourcePrefab);
                sourcePrefabInstance.transform.SetParent(transform);
                sourcePrefabInstance.name = sourceTypeStrings[i];
                sourceDict.Add(sourceTypeStrings[i], sourcePrefabInstance.GetComponent<AudioSource>());
            }
        }

        /// <summary>
        /// BgMusic reads the music setting and every other type reads the effects setting; with no
        /// saved key, PlayerPrefs.GetFloat returns 0.
        /// </summary>
        private float GetDefaultAudioSourceVolume(AudioSourceType sourceType)
        {
            if (sourceType == AudioSourceType.BgMusic)
            {
                return PlayerPrefs.GetFloat("Setting_Music");
            }
            else
            {
                return PlayerPrefs.GetFloat("Setting_Sfx");
            }
        }

        public enum AudioSourceType
        {
            BgMusic,

            SFX_Player,

            SFX_Effects_1,

            SFX_Effects_2,
        }

        /// <summary>
        /// Names are turned into audioDict keys with ToString, so each must equal a loaded clip
        /// name or prefix.
        /// </summary>
        public enum Clips
        {
            MusicMenu,
            MusicSingleMode,
            Sfx3sCountDown,
            SfxConsume,
            SfxUIButtonPress,
        }

        public int GetClipListLength(string clipName)
        {
            return audioDict[clipName].Count;
        }

        /// <summary>
        /// Always plays the group's first clip at pitch 1. Each type has one source, so this
        /// replaces whatever that source was playing.
        /// </summary>
        public void PlaySfx(AudioSourceType sourceType, string clipName, bool isLoop)
        {
            AudioSource source = sourceDict[sourceType.ToString()];
            source.clip = audioDict[clipName][0];
            source.pitch = 1.0f;
            source.loop = isLoop;
            source.Play();
        }

        public void PlayButton()
        {
            // The button sound shares SFX_Effects_2, so it cuts off any other clip playing there.
            AudioSource source = sourceDict[AudioSourceType.SFX_Effects_2.ToString()];
            source.clip = audioDict[Clips.SfxUIButtonPress.ToString()][0];
            source.pitch = 1.0f;
            source.loop = false;
            source.Play();
        }

        public void PlaySfx(AudioSourceType sourceType, string clipName, bool isLoop, bool isFade)
        {
            // Cancels any fade still running on any source; an interrupted fade leaves its source
            // at whatever volume it had reached.
            StopAllCoroutines();
            AudioSource source = sourceDict[sourceType.ToString()];
            float originVolume = GetDefaultAudioSourceVolume(sourceType);

            if (isFade)
            {
                StartCoroutine(PlayFadeSfx(source, originVolume, clipName, isLoop));
            }
            else
            {
                source.clip = audioDict[clipName][0];
                source.pitch = 1.0f;
                source.loop = isLoop;
                source.Play();
            }
        }

        /// <summary>
        /// Fades out over one second only if the source is playing, swaps in the new clip, then
        /// fades in over one second. Example: originVolume 0.8 and deltaTime 0.25 give 0.6, 0.4,
        /// 0.2 and 0 on the way down.
        /// </summary>
        private IEnumerator PlayFadeSfx(AudioSource targetSource, float originVolume, string clipName, bool isLoop)
        {
            float fadeTime = 1.0f, elaspedTime = 0;

            if (targetSource.isPlaying)
            {
                // Fade out
                while (elaspedTime < fadeTime)
                {
                    elaspedTime += Time.deltaTime;
                    targetSource.volume = Mathf.Lerp(originVolume, 0, elaspedTime / fadeTime);
                    yield return null;
                }
            }

            targetSource.clip = audioDict[clipName][0];
            targetSource.pitch = 1.0f;
            targetSource.loop = isLoop;
            targetSource.Play();
            elaspedTime = 0;

            // Fade in
            while (elaspedTime < fadeTime)
            {
                elaspedTime += Time.deltaTime;
                targetSource.volume = Mathf.Lerp(0, originVolume, elaspedTime / fadeTime);
                yield return null;
            }

            targetSource.volume = originVolume;
        }

        /// <summary>
        /// An index past the end is clamped to the last clip with a warning, so index 5 on a 3-clip
        /// group plays index 2. A negative index is passed to the list unchanged.
        /// </summary>
        public void PlaySfx(AudioSourceType sourceType, string clipName, int index)
        {
            AudioSource source = sourceDict[sourceType.ToString()];

            // Error mangement
            if (index >= audioDict[clipName].Count)
            {
                index = audioDict[clipName].Count - 1;
                Debug.LogWarning("Input index for " + clipName + " List is out of range. Playing clip of the last index.");
            }

            source.clip = audioDict[clipName][index];
            source.pitch = 1.0f;
            source.loop = false;
            source.Play();
        }

        /// <summary>
        /// Clamps the index like the overload above, but plays at the given pitch instead of 1.
        /// </summary>
        public void PlaySfx(AudioSourceType sourceType, string clipName, int index, float pitch)
        {
            AudioSource source = sourceDict[sourceType.ToString()];

            // Error mangement
            if (index >= audioDict[clipName].Count)
            {
                index = audioDict[clipName].Count - 1;
                Debug.LogWarning("Input index for " + clipName + " List is out of range. Playing clip of the last index.");
            }

            source.clip = audioDict[clipName][index];
            source.pitch = pitch;
            source.loop = false;
            source.Play();
        }

        public void StopSfx(AudioSourceType sourceType)
        {
            sourceDict[sourceType.ToString()].Stop();
        }


        /// <summary>
        /// Stops every source, the music source included.
        /// </summary>
        public void StopAllSfx()
        {
            for (int i = 0; i < sourceTypeStrings.Length; i++)
            {
                sourceDict[sourceTypeStrings[i]].Stop();
            }
        }

        public void AdjustMusicVolume(float volume)
        {
            sourceDict[AudioSourceType.BgMusic.ToString()].volume = volume;
        }

        /// <summary>
        /// Every source except BgMusic gets the new volume.
        /// </summary>
        public void AdjustSfxVolume(float volume)
        {
            for (int i = 0; i < sourceTypeStrings.Length; i++)
            {
                if(sourceTypeStrings[i] != AudioSourceType.BgMusic.ToString())
                {
                    sourceDict[sourceTypeStrings[i]].volume = volume;
                }
            }
        }

        /// <summary>
        /// The volume is not saved, so a later fade on this source returns to the PlayerPrefs
        /// value.
        /// </summary>
        public void AdjustAudioSourceVolume(AudioSourceType sourceType, float volume)
        {
            sourceDict[sourceType.ToString()].volume = volume;
        }
    }
}
