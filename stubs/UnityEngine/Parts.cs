// Stand-in for the Unity engine's built-in components, written for this project: colliders that
// the frame loop tests for overlap, and parts (renderers, animator, particles, audio, text mesh,
// camera) that keep what they are told. No picture or sound is made.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        internal Vector2 Center => transform.position;
        internal abstract Vector2 Half { get; }

        internal bool Contains(Vector2 p)
        {
            var d = p - Center;
            if (this is CircleCollider2D) return d.x * d.x + d.y * d.y <= Half.x * Half.x;
            return Math.Abs(d.x) <= Half.x && Math.Abs(d.y) <= Half.y;
        }

        /// <summary>
        /// Both shapes ignore the transform's rotation, so a rotated box is still tested as
        /// axis-aligned, unlike in Unity.
        /// </summary>
        internal bool Overlaps(Collider2D other)
        {
            if (this is BoxCollider2D && other is CircleCollider2D) return other.Overlaps(this);
            var d = other.Center - Center;
            if (other is BoxCollider2D && this is BoxCollider2D)
                return Math.Abs(d.x) < Half.x + other.Half.x && Math.Abs(d.y) < Half.y + other.Half.y;
            if (other is CircleCollider2D) return Math.Sqrt(d.x * d.x + d.y * d.y) < Half.x + other.Half.x;
            // this circle against a box: distance to the box's nearest point
            float nx = Math.Clamp(Center.x, other.Center.x - other.Half.x, other.Center.x + other.Half.x);
            float ny = Math.Clamp(Center.y, other.Center.y - other.Half.y, other.Center.y + other.Half.y);
            return Vector2.Distance(new Vector2(nx, ny), Center) < Half.x;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// The radius scales with x alone; Unity scales it by the larger of the x and y scales.
        /// </summary>
        internal override Vector2 Half => new Vector2(radius * Math.Abs(transform.localScale.x), radius * Math.Abs(transform.localScale.x));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Half => new Vector2(size.x * Math.Abs(transform.localScale.x) / 2, size.y * Math.Abs(transform.localScale.y) / 2);
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public virtual Bounds bounds => new Bounds();
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        /// <summary>The size of the placeholder sprite, in world units.</summary>
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds => new Bounds { size = new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, 0) };
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string playing;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        /// <summary>
        /// Only records the state name; no state machine runs and no parameter is checked.
        /// </summary>
        public void Play(string stateName) => playing = stateName;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public int timesPlayed;
        public void Play() => timesPlayed++;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float pitch = 1;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true until Stop because no clip plays out; in Unity it turns false when
        /// the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
        public string text;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class Header : Attribute
    {
        public Header(string header) { }
    }
}
