// Stand-in of the Unity engine, not Unity: the components that src/Player.cs looks up. Each visible
// change is printed as one line naming the object's path.
using System.Globalization;

namespace UnityEngine
{
    public class RectTransform : Component
    {
        Vector3 scale = new(1, 1, 1);

        public Vector3 localScale
        {
            get => scale;
            set { scale = value; Engine.Show(this, "scale = " + value); }
        }
    }

    public class Animator : Behaviour
    {
        string state = "";
        double began;

        public float speed = 1;

        public void Play(string stateName)
        {
            state = stateName;
            began = Engine.Now;
            Engine.Show(this, "plays \"" + stateName + "\"");
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new(state, (float)(Engine.Now - began));
    }

    public readonly struct AnimatorStateInfo
    {
        readonly string state;

        public AnimatorStateInfo(string state, float seconds)
        {
            this.state = state;
            normalizedTime = seconds / length;
        }

        public bool IsName(string name) => name == state;

        // Every clip of the stand-in lasts one second.
        public float length => 1;

        public float normalizedTime { get; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.Show(this, "sound plays");
        }

        public void Stop()
        {
            isPlaying = false;
            Engine.Show(this, "sound stops");
        }
    }

    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z)
    {
        /// <summary>
        /// This prints whole components plainly, such as "(1, 1, 1)". Unity prints a fixed number
        /// of decimals instead, so tests compare against this form.
        /// </summary>
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public record struct Rect(float x, float y, float width, float height);

    public record struct Color(float r, float g, float b, float a)
    {
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a);
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)System.Math.Floor(f);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string value = "";

        public string text
        {
            get => value;
            set { this.value = value; Engine.Show(this, "text = " + value); }
        }
    }

    public class InputField : Behaviour
    {
        string value = "";

        public string text
        {
            get => value;
            set { this.value = value; Engine.Show(this, "input = " + value); }
        }
    }

    public class Button : Behaviour { }

    public class Image : Behaviour
    {
        Sprite picture;
        Color tint = new(1, 1, 1, 1);
        float fill = 1;

        public bool raycastTarget = true;

        public Sprite sprite
        {
            get => picture;
            set { picture = value; Engine.Show(this, "sprite = " + value); }
        }

        public Color color
        {
            get => tint;
            set { tint = value; Engine.Show(this, "color = " + value); }
        }

        public float fillAmount
        {
            get => fill;
            set { fill = value; Engine.Show(this, "fill = " + value); }
        }
    }
}
