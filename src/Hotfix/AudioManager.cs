using UnityEngine;

namespace Hotfix
{
    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Plays the clip "Audio/<name>" on the source, at the effects volume when isVoice, else at the music volume.
        /// </summary>
        public void PlayAudio(string name, bool isVoice, AudioSource source)
        {
            source.clip = Resources.Load<AudioClip>("Audio/" + name);
            source.volume = (isVoice ? UserSetData.voice : UserSetData.audio) / 100f;
            source.Play();
        }
    }
}
