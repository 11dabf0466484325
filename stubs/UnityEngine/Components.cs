// Stand-in for the Unity engine: physics without a contact solver, and audio, light and render parts that print or draw nothing.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        Vector3 force;
        Vector3? moveTo;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector3 f) => force += f;
        public void MovePosition(Vector3 p) => moveTo = p;

        /// <summary>After the FixedUpdates: force and gravity change the velocity, which moves the body from where MovePosition put it.</summary>
        internal void Step(float dt)
        {
            velocity += (force + (useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero)) * dt;
            position = (moveTo ?? position) + velocity * dt;
            force = Vector3.zero;
            moveTo = null;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>A contact; the example delivers it, as there is no contact solver.</summary>
    public class Collision
    {
        public Collision(Collider collider) => this.collider = collider;
        public Collider collider { get; }
        /// <summary>The hit body: the transform holding the collider's rigidbody, on it or a parent, else the collider's own.</summary>
        public Transform transform
        {
            get
            {
                for (var t = collider.transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() != null) return t;
                return collider.transform;
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Has no sound device: Play prints what would sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public void Play() => Console.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Sound {0} pitch {1:F2} volume {2:F2}", clip?.name, pitch, volume));
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Camera : Behaviour { }

    public class Shader : Object { }

    public class Material : Object
    {
        public Material(Shader shader) => this.shader = shader;
        public Shader shader;
    }

    public class RenderTexture : Object { }

    public class Sprite : Object { }

    /// <summary>Draws nothing: there is no renderer.</summary>
    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest) { }
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true, interactable = true;
    }
}
