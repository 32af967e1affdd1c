// Plain stand-in of the engine (UnityEngine, UnityEngine.UI, UnityEngine.Video, TMPro): user
// interface, textures, cameras, sound, video and gizmos as plain data that the host can show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    // A stand-in device: it plays at once and has no picture.
    public class WebCamTexture : Texture
    {
        public WebCamTexture()
        {
            name = "WebCamTexture";
        }

        public string deviceName => "Stand-in Camera";
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        float level = 1;

        // As in the engine, the volume stays within 0 and 1.
        public float volume { get => level; set => level = Mathf.Clamp01(value); }

        // The stand-in's own record of the last one-shot clip, for the host to show.
        public AudioClip lastOneShot { get; private set; }

        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) => Host.GizmoLines.Add((color, from, to));
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class RawImage : Behaviour
    {
        public Texture texture { get; set; }
    }

    public class CanvasGroup : Component { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; set; }
    }

    // Plays a clip in game time: once, or over and over when looping.
    public class VideoPlayer : Behaviour
    {
        VideoClip current;

        // A new clip plays from its start.
        public VideoClip clip
        {
            get => current;
            set
            {
                if (value != current) time = 0;
                current = value;
            }
        }

        public bool isLooping { get; set; }
        public bool isPlaying { get; private set; }
        public double time { get; private set; }
        public double length => clip == null ? 0 : clip.length;

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal override void Tick(float dt)
        {
            if (!isPlaying) return;
            time += dt;
            if (time < length) return;
            if (isLooping) time -= length;
            else Stop();
        }
    }
}
