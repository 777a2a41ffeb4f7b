// Stand-in for the Unity engine's components and assets that the game's scripts and the example use. No
// renderer and no sound device: sprites and texts keep their state and draw nothing, particles and an
// AudioSource play nothing.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic, looking along z: ScreenToWorldPoint maps Screen's pixels to world units.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main => Engine.Objects.Where(o => o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(
            (position.x / Screen.width - 0.5f) * 2f * orthographicSize * Screen.width / Screen.height,
            (position.y / Screen.height - 0.5f) * 2f * orthographicSize, position.z);
    }

    public sealed class SpriteRenderer : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule();

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Clear()
        {
        }

        public struct ColorOverLifetimeModule
        {
            public Gradient color
            {
                set { }
            }
        }
    }

    public sealed class Gradient
    {
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
        }
    }

    public record struct GradientColorKey(Color color, float time);

    public record struct GradientAlphaKey(float alpha, float time);

    public class Collider2D : Behaviour
    {
    }

    /// <summary>
    /// An axis-aligned box of size around its object's position.
    /// </summary>
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public sealed class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
    }
}
