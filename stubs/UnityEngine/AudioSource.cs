// Stand-in for the Unity engine: plays sounds. There is no sound device here; it keeps whether
// its clip is playing.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Plays the clip once over whatever plays; with no sound device, nothing is heard.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
