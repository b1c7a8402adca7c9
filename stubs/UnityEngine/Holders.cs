// Stand-in for the Unity engine: sound, camera, materials and UI as plain holders of their values,
// with no device or renderer behind them.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute;
        public bool playOnAwake = true;
        public float volume = 1;
        public float time;

        /// <summary>
        /// Set by Play and cleared by Stop; with no clip lengths here, a clip never ends on its own.
        /// </summary>
        public bool isPlaying { get; private set; }

        /// <summary>
        /// There is no sound device here, so nothing is heard.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;
    }

    public class Material : Object
    {
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Sprite : Object
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color32 color;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color32 color;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public Image image;
    }
}
