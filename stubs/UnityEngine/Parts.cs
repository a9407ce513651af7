// A plain stand-in for the Unity engine, written from this game's calls: sprites, 2D physics
// without a simulation, particles and sound without a device. It is not Unity.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Picture data; placeholders carry only a name.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// Draws a sprite in a colour while enabled.
    /// </summary>
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
    }

    public enum ForceMode2D
    {
        Impulse
    }

    /// <summary>
    /// A body of mass 1: an impulse changes its velocity; nothing moves it.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force;
        }
    }

    /// <summary>
    /// A 2D collider.
    /// </summary>
    public class Collider2D : Behaviour
    {
    }

    /// <summary>
    /// A box of the given size, centred on its object.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal bool Holds(Vector2 point)
        {
            Vector3 centre = transform.position;
            return System.Math.Abs(point.x - centre.x) <= size.x / 2 && System.Math.Abs(point.y - centre.y) <= size.y / 2;
        }
    }

    /// <summary>
    /// A contact, as the host reports it.
    /// </summary>
    public class Collision2D
    {
        public readonly GameObject gameObject;

        public Collision2D(GameObject other)
        {
            gameObject = other;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    /// <summary>
    /// Point tests against the active box colliders.
    /// </summary>
    public static class Physics2D
    {
        /// <summary>
        /// With a zero direction: the last made active collider that holds the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            BoxCollider2D hit = Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BoxCollider2D>()).LastOrDefault(c => c != null && c.enabled && c.Holds(origin));
            return new RaycastHit2D { collider = hit };
        }
    }

    /// <summary>
    /// Particles; nothing is drawn.
    /// </summary>
    public class ParticleSystem : Component
    {
    }

    /// <summary>
    /// Sound data.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays nothing: there is no sound device.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
