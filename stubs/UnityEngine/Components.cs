// Stand-in for the Unity engine's physics, rendering and audio components, and UnityEngine.UI: plain
// data the scripts set and read. Textures and clips are blank placeholders with a name; nothing is
// drawn, and a playing source writes "NAME plays CLIP" to standard output.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Vector2 mainTextureOffset;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        float fVolume = 1;
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        // Held within 0..1, as the engine does.
        public float volume
        {
            get { return fVolume; }
            set { fVolume = Math.Clamp(value, 0, 1); }
        }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine(gameObject.name + " plays " + (clip == null ? "nothing" : clip.name));
        }
    }

    public class AudioLowPassFilter : Component
    {
        public float cutoffFrequency = 5000;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
    }
}
