// Stand-in for the Unity engine (not Unity's code): objects, components and game objects, with
// destroyed objects equal to null, Instantiate's deep copy and the life cycle calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Engine.Copy(original);
            copy.transform.Attach(parent);
            return Engine.Placed(copy);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject copy = Engine.Copy(original);
            copy.transform.Attach(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return Engine.Placed(copy);
        }

        public static void Destroy(Object obj, float delay = 0f) => Engine.Destroy(obj, delay);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).dontDestroy = true;

        public static T FindObjectOfType<T>() where T : class => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : class =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        /// <summary>
        /// Parents are searched whether they are active or not. Unity's default search returns
        /// components only from active game objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>The engine's Awake: scripts get their own method, engine parts start here.</summary>
        internal virtual void Wake() { }
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<IEnumerator> coroutines = new List<IEnumerator>();

        internal override void Wake() => Engine.Send(this, "Awake");

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            copy.coroutines = new List<IEnumerator>();
            return copy;
        }

        /// <summary>
        /// Nothing checks whether the object is active. Unity refuses to start a coroutine on an
        /// inactive game object and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add(routine);
            return new Coroutine();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true, dontDestroy;
        private bool active = true;
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Host side: makes an object in the loading scene, with a RectTransform if asked.</summary>
        public GameObject(string name = "New Game Object", bool rectTransform = false)
        {
            this.name = name;
            transform = rectTransform ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            if (Engine.Live(this)) Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => SelfAndActiveChildren().SelectMany(g => g.components).OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            active = value;
            if (Engine.Live(this)) Engine.Wake(this);
        }

        /// <summary>
        /// The name is matched whole, so a name holding '/' finds nothing unless an object has
        /// exactly that name. Unity reads such a name as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>Host side: takes this object and its children out of the scene, so that it is a prefab.</summary>
        public GameObject MakePrefab()
        {
            foreach (GameObject g in SelfAndChildren(true)) { g.inScene = false; Engine.objects.Remove(g); }
            return this;
        }

        internal IEnumerable<GameObject> SelfAndActiveChildren() => SelfAndChildren(false);

        internal IEnumerable<GameObject> SelfAndChildren(bool inactiveToo)
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                if (inactiveToo || child.gameObject.activeSelf)
                    foreach (GameObject g in child.gameObject.SelfAndChildren(inactiveToo)) yield return g;
        }
    }
}
