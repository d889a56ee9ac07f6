// Stand-in of the Unity engine for running these scripts here: the renderers, colliders, effects,
// sound and UI controls that the scripts use. They keep their state; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    /// <summary>A named blank placeholder: no art is drawn.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 value) ? value : default;
    }

    public class CircleCollider2D : Component
    {
        public float radius = 0.5f;
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;

        void Awake()
        {
            if (playOnAwake) Play();
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    /// <summary>Its value is kept within 0..maxValue.</summary>
    public class Slider : Component
    {
        float current;
        public float maxValue = 1;

        public float value
        {
            get => current;
            set => current = Math.Clamp(value, 0, maxValue);
        }
    }

    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>The listeners that the host invokes on a click.</summary>
        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) => calls.Add(call);
            public void Invoke() => calls.ForEach(call => call());
        }
    }

    /// <summary>A click flips isOn, then invokes onValueChanged; setting isOn calls nothing.</summary>
    public class Toggle : Component
    {
        public bool isOn;
        public readonly Button.ButtonClickedEvent onValueChanged = new Button.ButtonClickedEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
