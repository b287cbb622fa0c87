// A plain stand-in for the Unity engine: the components that the scripts use, holding their state
// where the example can print it. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class HideInInspector : Attribute
    {
    }

    public class Material
    {
        public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public Material()
        {
        }

        public Material(Material source)
        {
            Properties = new Dictionary<string, object>(source.Properties);
        }

        public void SetColor(string name, Color value) => Properties[name] = value;
        public void SetFloat(string name, float value) => Properties[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => Properties[name + " offset"] = value;
        public void SetTextureScale(string name, Vector2 value) => Properties[name + " scale"] = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override void Cloned() => material = new Material(material);
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public bool useWorldSpace = true;
        public Color startColor;
        public Color endColor;

        public int positionCount => points.Length;

        public void SetVertexCount(int count) => points = new Vector3[count];
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class Light : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        internal override void Cloned() => bools = new Dictionary<string, bool>(bools);
    }

    // A sphere round its object's position, of radius times the largest scale component.
    public class Collider : Component
    {
        /// <summary>
        /// Unity's base Collider has no radius. Here every collider acts as a sphere, as a
        /// SphereCollider does, and 0.5 is also the SphereCollider default.
        /// </summary>
        public float radius = 0.5f;

        internal float Reach => radius * Math.Max(Math.Abs(transform.localScale.x), Math.Max(Math.Abs(transform.localScale.y), Math.Abs(transform.localScale.z)));
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Unity's CharacterController.Move stops at colliders and slides along them; this stub
        /// just adds the motion to the position.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        float current;
        public float minValue;
        public float maxValue = 1;

        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
