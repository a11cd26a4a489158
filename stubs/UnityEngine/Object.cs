// Stand-in for the Unity engine: objects, game objects, components and the transform tree.
// Not the engine; only what the game's scripts use. Main thread only.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of everything the engine owns: a name, Instantiate and Destroy.</summary>
    public class Object
    {
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Clones a GameObject (or a component's GameObject) with its components and children.</summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);

        /// <summary>As Instantiate(original), placed at position under parent. The stand-in has no rotation.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Engine.Clone(original, position, parent);

        /// <summary>Destroys obj at the end of the frame, or once t seconds of game time have passed.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform ownTransform;
        internal bool isActive = true;
        internal bool destroyed;

        /// <summary>A new root of the loaded scene (or of the scene being built).</summary>
        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new RectTransform { owner = this };
            components.Add(ownTransform);
            Engine.roots.Add(this);
        }

        public Transform transform => ownTransform;
        public bool activeSelf => isActive;
        public bool activeInHierarchy =>
            isActive && !destroyed && (ownTransform.parentTransform == null || ownTransform.parentTransform.gameObject.activeInHierarchy);

        /// <summary>Unity's old name: reads activeInHierarchy, writes through SetActive.</summary>
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            isActive = value;
            Engine.ActivationChanged(this);
        }

        /// <summary>The first component that is a T (T may be an interface), or null.</summary>
        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found) return found;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { owner = this };
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.WakeOne(mb);
            return c;
        }

        /// <summary>An active object of the loaded scene by name, or by path "a/b/c" (see Engine.Find).</summary>
        public static GameObject Find(string nameOrPath) => Engine.Find(nameOrPath);
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool destroyed;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs routine at once up to its first yield; the engine resumes it on later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 euler;

        public Vector3 position { get; set; }

        /// <summary>Each angle kept in [0, 360), as Unity reports it.</summary>
        public Vector3 eulerAngles
        {
            get => euler;
            set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Moves this object under newParent (null: to the scene's roots).</summary>
        public void SetParent(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Engine.roots.Add(gameObject);
            Engine.ActivationChanged(gameObject);
        }

        /// <summary>A descendant by relative path "a/b/c", inactive ones included; null if none.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) => Find(path);

        public void Translate(Vector3 translation) => position += translation;
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0f ? angle + 360f : angle;
        }
    }

    /// <summary>Every GameObject's transform; a UI rectangle's size and place.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
    }
}
