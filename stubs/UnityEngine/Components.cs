// A stand-in for the game engine (UnityEngine), not the engine: the camera, sprites, 2D colliders and their
// queries, UI images and texts, and the attributes. Nothing is rendered and no physics is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    // Orthographic: orthographicSize is half the visible height in world units.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; }

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        public Ray ScreenPointToRay(Vector3 pos) => new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f)), new Vector3(0f, 0f, 1f));

        public Vector3 ScreenToWorldPoint(Vector3 pos)
        {
            var eye = transform.position;
            var unit = 2f * orthographicSize / Screen.height;
            return new Vector3(eye.x + (pos.x - Screen.width / 2f) * unit, eye.y + (pos.y - Screen.height / 2f) * unit, eye.z + pos.z);
        }
    }

    /// <summary>A blank placeholder of a given size.</summary>
    public class Sprite : Object
    {
        internal readonly Vector2 size;

        /// <summary>HOST: a blank sprite, width by height world units.</summary>
        public Sprite(float width, float height)
        {
            name = "Sprite";
            size = new Vector2(width, height);
        }

        public Bounds bounds => new Bounds(default, size);
    }

    public class SpriteRenderer : Component
    {
        private Vector2? _size;

        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public bool enabled { get; set; } = true;

        public Vector2 size
        {
            get => _size ?? (sprite is null ? default : sprite.size);
            set => _size = value;
        }

        // Centred on the transform, with zero depth, also while disabled.
        public Bounds bounds => new Bounds(transform.position, size);

        internal override void CopyFrom(Component source, Func<object, object> remap)
        {
            var other = (SpriteRenderer)source;
            sprite = other.sprite;
            color = other.color;
            enabled = other.enabled;
            _size = other._size;
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual Bounds Area => new Bounds(transform.position, default);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; }

        public Vector2 offset { get; set; }

        internal override Bounds Area => new Bounds(transform.position + (Vector3)offset, size);

        internal override void CopyFrom(Component source, Func<object, object> remap)
        {
            base.CopyFrom(source, remap);
            size = ((BoxCollider2D)source).size;
            offset = ((BoxCollider2D)source).offset;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Transform transform => collider.transform;
    }

    // Point and area queries over the enabled colliders of active scene objects.
    public static class Physics2D
    {
        // The scripts cast along the camera's +z, which in 2D has no direction: a hit is a collider
        // whose bounds hold the origin.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
            Overlapping(origin, origin).Select(c => new RaycastHit2D { collider = c }).ToArray();

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB) => Overlapping(pointA, pointB).ToArray();

        private static IEnumerable<Collider2D> Overlapping(Vector2 a, Vector2 b) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && Overlaps(c.Area, a, b));

        private static bool Overlaps(Bounds area, Vector2 a, Vector2 b) =>
            area.min.x <= Math.Max(a.x, b.x) && area.max.x >= Math.Min(a.x, b.x) && area.min.y <= Math.Max(a.y, b.y) && area.max.y >= Math.Min(a.y, b.y);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite { get; set; }

        internal override void CopyFrom(Component source, Func<object, object> remap) => sprite = ((Image)source).sprite;
    }

    public class Text : Component
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.Assertions
{
    // The scripts only name this namespace.
    internal static class Namespace { }
}
