// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; } = "";
        public HideFlags hideFlags;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// Any object is marked kept here, with no root check. Unity applies DontDestroyOnLoad only
        /// to root game objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        /// <summary>Clones the object with its children and components; references inside the copy, click listeners too, point at the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var root = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>();
            var made = new List<(GameObject from, GameObject to)>();
            void CloneTree(GameObject from, Transform parent)
            {
                var to = new GameObject(from.name + (parent == null ? "(Clone)" : ""), from.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
                to.active = false;
                map[from] = to; map[from.transform] = to.transform;
                made.Add((from, to));
                foreach (var c in from.components.Skip(1)) { var nc = (Component)Activator.CreateInstance(c.GetType(), true); nc.gameObject = to; to.components.Add(nc); map[c] = nc; }
                if (parent != null) to.transform.SetParent(parent);
                to.transform.localPosition = parent == null ? from.transform.position : from.transform.localPosition;
                to.transform.local = parent == null ? from.transform.rotation : from.transform.local;
                to.transform.localScale = from.transform.localScale;
                if (from.transform is RectTransform rect) ((RectTransform)to.transform).sizeDelta = rect.sizeDelta;
                foreach (var child in from.transform.children.ToArray()) CloneTree(child.gameObject, to.transform);
            }
            CloneTree(root, null);
            // Every declared field is copied and remapped here, including private fields that are
            // not serialized. Unity's Instantiate copies only serialized fields.
            foreach (var (from, to) in made)
                for (int i = 1; i < from.components.Count; i++)
                    for (var t = from.components[i].GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(to.components[i], Remap(f.GetValue(from.components[i]), map));
            foreach (var (from, to) in made)
            {
                for (int i = 1; i < from.components.Count; i++) if (from.components[i] is Behaviour b) ((Behaviour)to.components[i]).on = b.on;
                to.active = from.active;
            }
            var copy = (GameObject)map[root];
            copy.active = false;
            copy.SetActive(root.active);
            return (T)map[original];
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // Listeners added with AddListener are copied here, with their targets remapped.
                // Unity's Instantiate does not carry such runtime listeners over to the copy.
                case UnityEvent e: var copy = new UnityEvent(); foreach (var d in e.calls) copy.calls.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), Remap(d.Target, map), d.Method)); return copy;
                case Array a: var arr = (Array)a.Clone(); for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i); return arr;
            }
            if (!value.GetType().IsDefined(typeof(CompilerGeneratedAttribute))) return value;
            // A listener's closure: its captured objects are remapped in a copy.
            var closure = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            foreach (var f in value.GetType().GetFields()) f.SetValue(closure, Remap(f.GetValue(value), map));
            return closure;
        }
    }

    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool active = true, kept;
        public Transform transform => (Transform)components[0];

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            this.components.Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            transform.gameObject = this;
            Engine.objects.Add(this);
            foreach (var t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            if (!value && was) Engine.Walk(this, false);
            active = value;
            if (!was && activeInHierarchy) Engine.Walk(this, true);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool on = true, awake, started, live;
        public bool enabled
        {
            get => on;
            set
            {
                on = value;
                if (!value) Engine.Sleep(this);
                else if (awake) Engine.Wake(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        internal N.Quaternion local = N.Quaternion.Identity;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// This property is internal here and uses the System.Numerics quaternion, unlike Unity's
        /// public rotation property.
        /// </summary>
        internal N.Quaternion rotation => parent == null ? local : parent.rotation * local;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(parent.rotation, localPosition);
            set => localPosition = parent == null ? value : Turn(N.Quaternion.Inverse(parent.rotation), value - parent.position);
        }

        /// <summary>Keeps the world position and rotation, as Unity's SetParent does by default.</summary>
        public void SetParent(Transform p)
        {
            var (pos, rot) = (position, rotation);
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            local = p == null ? rot : N.Quaternion.Inverse(p.rotation) * rot;
            // Only world position and rotation are kept here, and localScale is left as it was.
            // Unity's SetParent also rescales the object so that its world scale stays the same.
            position = pos;
        }

        public Vector3 right => Turn(rotation, new Vector3(1, 0, 0));
        public Vector3 up => Turn(rotation, Vector3.up);

        /// <summary>Setting it turns the object to look along the vector, keeping world up.</summary>
        public Vector3 forward
        {
            get => Turn(rotation, new Vector3(0, 0, 1));
            set
            {
                if (value.sqrMagnitude < 1e-10f) return;
                var f = N.Vector3.Normalize(new N.Vector3(value.x, value.y, value.z));
                var r = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, f));
                var u = N.Vector3.Cross(f, r);
                var world = N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1));
                local = parent == null ? world : N.Quaternion.Inverse(parent.rotation) * world;
            }
        }

        public void Translate(float x, float y, float z) => position += Turn(rotation, new Vector3(x, y, z));

        /// <summary>Turns by Euler angles in degrees about the object's own axes: z, then x, then y.</summary>
        public void Rotate(float x, float y, float z)
        {
            N.Quaternion Axis(N.Vector3 axis, float deg) => N.Quaternion.CreateFromAxisAngle(axis, deg * Mathf.PI / 180);
            local = local * Axis(N.Vector3.UnitY, y) * Axis(N.Vector3.UnitX, x) * Axis(N.Vector3.UnitZ, z);
        }

        static Vector3 Turn(N.Quaternion q, Vector3 v)
        {
            var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q);
            return new Vector3(r.X, r.Y, r.Z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            // Anchors and pivot are ignored here, so this is just localPosition. In Unity it is
            // measured from the anchor reference point.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class ExecuteInEditMode : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
