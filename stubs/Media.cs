// Stand-in for the Unity engine, not that engine: camera, sprites, line, audio and UI components
// that hold what the scripts set. Nothing is drawn or heard; sprites and clips are blank
// placeholders with a name and a size or a length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic camera centred on its object, over Screen.width x Screen.height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
    }

    public class Sprite : Object
    {
        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            bounds = new Bounds(size);
        }

        public Bounds bounds { get; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] points = new Vector3[0];

        public float startWidth { get; set; }
        public float endWidth { get; set; }

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPositions(Vector3[] positions) => Array.Copy(positions, points, Math.Min(positions.Length, points.Length));

        public Vector3 GetPosition(int index) => points[index];
    }

    /// <summary>A source with a clip plays it from the start until paused; one-shots are recorded.</summary>
    public class AudioSource : Behaviour
    {
        bool? playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying => playing ?? clip != null;

        /// <summary>Host-readable: every clip given to PlayOneShot, in order.</summary>
        [NonSerialized] public List<AudioClip> oneShots = new List<AudioClip>();

        public void Play() => playing = true;
        public void Pause() => playing = false;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Button : Behaviour { }

    public class Outline : Behaviour { }
}
