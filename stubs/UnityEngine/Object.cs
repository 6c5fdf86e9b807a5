// Stand-in for Unity (UnityEngine): the object model the game's scripts run on. Not an engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// This stub checks only for null; in Unity a destroyed object also converts to false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        /// <summary>
        /// Copies a GameObject with its components and children. Fields that point into the
        /// original's hierarchy point at the copies; the copy is active.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = ((GameObject)(Object)original).Copy(copies);
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (System.Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object target && copies.TryGetValue(target, out Object mapped))
                            field.SetValue(component, mapped);
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            // This stub always makes the copy active, whereas Unity gives it the original's active
            // state.
            copy.SetActive(true);
            return (T)(Object)copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as GameObject) ?? ((Component)target).gameObject).kept = true;
        }

        /// <summary>
        /// Copies every field shallowly, so a list or array field is shared with the original.
        /// Unity copies only serialized fields and gives the copy its own lists.
        /// </summary>
        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        internal bool isLocalPlayer;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// This stub only flips the flag, whereas Unity also calls OnEnable or OnDisable on the
        /// object's enabled scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.Bind(this);
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string value) => tag == value;

        internal GameObject Copy(Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf, components = new List<Component>() };
            copies[this] = copy;
            foreach (Component component in components)
            {
                var clone = (Component)component.Clone();
                clone.Bind(copy);
                copy.components.Add(clone);
                copies[component] = clone;
            }
            copy.transform = copy.GetComponent<Transform>();
            foreach (Transform child in transform.children)
                copy.transform.children.Add(child.gameObject.Copy(copies).transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public bool CompareTag(string value) => gameObject.CompareTag(value);

        /// <summary>Attaches a new component or a copy to its object and clears what it ran with.</summary>
        internal virtual void Bind(GameObject owner) => gameObject = owner;
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 worldPosition;
        private Vector3 upDirection = new Vector3(0, 1, 0);

        /// <summary>The world position; children move with it.</summary>
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                Vector3 shift = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children)
                    child.position += shift;
            }
        }

        /// <summary>Setting it keeps the world position, as Unity does.</summary>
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

        public Vector3 up { get => upDirection; set => upDirection = value.normalized; }

        internal override void Bind(GameObject owner)
        {
            base.Bind(owner);
            children = new List<Transform>();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour script && script.awake)
                    Engine.Send(script, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;
        private List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine to its first yield now, then a step each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            if (routine.MoveNext())
                coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => coroutines.Remove(coroutine);

        internal void StepCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutines.Contains(coroutine) && !coroutine.routine.MoveNext())
                    coroutines.Remove(coroutine);
            }
        }

        internal override void Bind(GameObject owner)
        {
            base.Bind(owner);
            awake = started = false;
            coroutines = new List<Coroutine>();
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
    }

    public class SerializeField : System.Attribute { }

    public class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
