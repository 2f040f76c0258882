// Stand-in for the Unity engine, which can't be had here: the object model that the game's scripts
// call (objects, components, transforms, behaviours), headless. Driver.cs runs the frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object counts as null, as the scripts expect.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Instantiate(original, position, rotation, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = original.Copy(parent);
            copy.name = original.name + "(Clone)";
            // The clone is always made active here, unlike Unity, where a clone of an inactive
            // object stays inactive.
            copy.active = true;
            copy.transform.position = position;
            Driver.AwakeAll();
            return copy;
        }

        /// <summary>
        /// Destruction happens at once in this stub, unlike Unity, which destroys the object only
        /// at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj) obj.Kill();
        }

        public static void Destroy(Object obj, float t) => Driver.Later(null, t, -1, () => Destroy(obj));

        public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).kept = true;

        internal virtual void Kill() => destroyed = true;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true, kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Driver.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Driver.AwakeAll();
            else Driver.Stop(r => !r.owner.gameObject.activeInHierarchy);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            Driver.AwakeAll();
            return c;
        }

        public bool CompareTag(string t) => tag == t;

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Driver.behaviours.Add(b);
            return c;
        }

        // A member-wise copy of each component, with engine state of its own.
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
                if (!(c is Transform)) copy.Attach(c.Clone());
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal override void Kill()
        {
            destroyed = true;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
            transform.parent = null;
            foreach (Component c in components) c.destroyed = true;
            Driver.objects.Remove(this);
            Driver.Stop(r => r.owner.destroyed);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            transform.Tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        public bool CompareTag(string t) => gameObject.CompareTag(t);

        internal Component Clone()
        {
            Component c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b) b.awoken = b.started = false;
            if (c is Animator a) (a.bools, a.triggers) = (new Dictionary<string, bool>(), new HashSet<string>());
            return c;
        }

        internal override void Kill()
        {
            destroyed = true;
            gameObject.components.Remove(this);
            Driver.Stop(r => r.owner.destroyed);
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field: moving a parent does not move its children here, unlike Unity, where a
        /// child's world position follows its parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// A fixed vector here, unlike Unity, where right is derived from the transform's rotation.
        /// </summary>
        public Vector3 right = new Vector3(1, 0, 0);
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Translate(Vector3 translation) => position += translation;

        internal IEnumerable<Transform> Tree() => children.ToArray().SelectMany(c => c.Tree()).Prepend(this);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Driver.Start(this, routine);
        public void StopAllCoroutines() => Driver.Stop(r => ReferenceEquals(r.owner, this));
        public void Invoke(string methodName, float time) => Driver.Later(this, time, -1, () => Driver.Send(this, methodName));

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Driver.Later(this, time, repeatRate, () => Driver.Send(this, methodName));
    }
}
