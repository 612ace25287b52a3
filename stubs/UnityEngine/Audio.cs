// Stand-in for the Unity engine: audio and sprite assets. Nothing is played or drawn here: a clip
// ends as soon as it starts.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1;

        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get { return false; }
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
