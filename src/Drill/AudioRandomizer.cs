using UnityEngine;

namespace Drill
{
    /// <summary>
    /// Plays one of its clips, picked at random, on the AudioSource of its own GameObject.
    /// </summary>
    public class AudioRandomizer : MonoBehaviour
    {
        public AudioClip[] clips;

        private AudioSource audioSource;
        private readonly System.Random random = new System.Random();

        private void Start()
        {
            audioSource = GetComponent<AudioSource>();
        }

        public void Play()
        {
            audioSource.PlayOneShot(clips[random.Next(clips.Length)]);
        }
    }
}
