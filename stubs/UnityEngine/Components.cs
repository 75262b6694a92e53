// Stand-in for the Unity engine's UI, sprite, audio and Android bridge components. Nothing is
// drawn or heard: sprites are blank placeholders with a name and a rect, and sounds and Java calls
// are recorded and logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect;

        /// <summary>
        /// Host side: a blank placeholder of that pixel size.
        /// </summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            rect = new Rect(0f, 0f, width, height);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Every sound started, by clip name, in order.
        /// </summary>
        public static readonly List<string> Played = new List<string>();

        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip oneShot)
        {
            Record(oneShot);
        }

        public void Play()
        {
            isPlaying = true;
            Record(clip);
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("[audio] stop");
        }

        private void Record(AudioClip played)
        {
            string clipName = played == null ? "" : played.name;
            Played.Add(clipName);
            Debug.Log("[audio] play " + clipName + (loop && played == clip ? " (loop)" : ""));
        }
    }

    /// <summary>
    /// A Java class of the Android side; its static calls are recorded and logged.
    /// </summary>
    public class AndroidJavaClass
    {
        public static readonly List<string> Calls = new List<string>();
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            string call = className + "." + methodName + "(" + string.Join(", ", args.Select(a => a.ToString())) + ")";
            Calls.Add(call);
            Debug.Log("[java] " + call);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize = 14;

        /// <summary>
        /// The width the text takes, at half the font size per character.
        /// </summary>
        public float preferredWidth
        {
            get { return text.Length * fontSize * 0.5f; }
        }
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class ScrollRect : Component
    {
    }

    /// <summary>
    /// Makes the layout pass give a Text its preferred width.
    /// </summary>
    public class ContentSizeFitter : Component
    {
    }
}
