// Stands in for the engine's audio, animation, particles, images and the camera renderer (all silent and blank).
namespace UnityEngine
{
    /// <summary>The master volume.</summary>
    public static class AudioListener
    {
        public static float volume = 1f;
    }

    /// <summary>A sound asset (no samples).</summary>
    public class AudioClip : Object
    {
        public AudioClip() { }
    }

    /// <summary>Plays clips silently; isPlaying holds from Play until Stop.</summary>
    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    /// <summary>Plays an animation state machine (no states run here).</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;

        public void Play(string stateName) { }
    }

    /// <summary>A particle effect (nothing is drawn).</summary>
    public class ParticleSystem : Component
    {
        public void Stop() { }
    }

    /// <summary>A 2D image asset (no pixels).</summary>
    public class Sprite : Object
    {
        public Sprite() { }
    }

    /// <summary>Base of image assets.</summary>
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    /// <summary>An image in memory (no pixels).</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads from RenderTexture.active, which is blank: nothing changes.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }
    }

    /// <summary>A render target.</summary>
    public class RenderTexture : Texture
    {
        /// <summary>The target ReadPixels reads from.</summary>
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>Renderer stand-in: Render draws nothing, so the target stays blank.</summary>
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        public void Render() { }
    }
}
