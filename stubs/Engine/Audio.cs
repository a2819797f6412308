// Stand-in for the Unity engine's audio (not the game): nothing is heard; a source only keeps
// what it plays and for how long, so the text front end can list what is playing.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>Blank clips last one second.</summary>
        public float length { get { return 1f; } }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        double endTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public void Play()
        {
            playing = true;
            endTime = Time.now + clip.length;
        }

        public void Stop() { playing = false; }

        public bool isPlaying { get { return PlayingClip != null; } }

        /// <summary>The clip heard now, or null.</summary>
        internal AudioClip PlayingClip
        {
            get { return isActiveAndEnabled && playing && (loop || Time.now < endTime) ? clip : null; }
        }
    }
}
