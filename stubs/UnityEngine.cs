// Stand-in for the Unity engine's object model (UnityEngine): game objects, components, the
// MonoBehaviour lifecycle, coroutines, Invoke, SendMessage, Instantiate and level loading, plus the
// host side (Host) that plays Unity's part: it runs frames, passes on input and lists the scene.
// No rendering and no physics simulation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Unity also overloads == and != so that a destroyed object equals null; here only this
        /// bool conversion sees destruction, and a destroyed object still differs from null under
        /// ==.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        public static void Destroy(Object obj)
        {
            // Unity defers destruction to the end of the frame, calls OnDestroy and can remove a
            // single component; here a GameObject goes at once with no OnDestroy, and any other
            // object passed in is ignored.
            GameObject go = obj as GameObject;
            if (go == null || go.destroyed)
                return;
            if (go.activeInHierarchy)
                go.Propagate(false);
            go.transform.SetParent(null);
            go.MarkDestroyed();
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.keep = true;
        }

        /// <summary>
        /// Copies the object with its children and components; public fields are copied, and
        /// references into the original point into the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (!(pair.Key is Component) || pair.Key is Transform)
                    continue;
                // Only public fields that are not readonly are carried over, and values other than
                // objects of the copy, materials and arrays of objects are shared by reference;
                // Unity also copies private serialized fields and gives the copy its own lists and
                // arrays of serialized data.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (!field.IsInitOnly)
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }
            if (copy.activeInHierarchy)
                copy.Propagate(true);
            return (T)map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.isActive = source.isActive;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform)
                Copy(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value != null && map.ContainsKey(value))
                return map[value];
            if (value is Material)
                return new Material((Material)value);
            Array array = value as Array;
            if (array == null || !typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                return value;
            Array copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++)
                copy.SetValue(Remap(copy.GetValue(i), map), i);
            return copy;
        }

        public static T[] FindObjectsOfType<T>()
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool isActive = true;
        internal bool keep;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            all.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return isActive; }
        }

        public bool activeInHierarchy
        {
            get { return isActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            isActive = value;
            if (wasActive != activeInHierarchy)
                Propagate(value);
        }

        internal void Propagate(bool active)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (active)
                    behaviour.Activate();
                else
                    behaviour.Deactivate();
            }
            foreach (Transform child in transform)
            {
                if (child.gameObject.isActive)
                    child.gameObject.Propagate(active);
            }
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            all.Remove(this);
            foreach (Component component in components)
                component.destroyed = true;
            Host.invokes.RemoveAll(i => i.owner.gameObject == this);
            foreach (Transform child in transform)
                child.gameObject.MarkDestroyed();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy)
                behaviour.Activate();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
                return new T[0];
            return components.OfType<T>().Concat(transform.Cast<Transform>().SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                received |= behaviour.Call(methodName, value);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        /// <summary>Keeps the local position and rotation, so they become relative to the new parent.</summary>
        public void SetParent(Transform newParent)
        {
            // Unity's one-argument SetParent keeps the world position and rotation and changes the
            // local values instead.
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0, 0, 1); }
        }

        public Vector3 up
        {
            get { return rotation * new Vector3(0, 1, 0); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls neither OnEnable nor OnDisable, as Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private bool awoken;
        internal bool started;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled)
                Call("OnEnable");
        }

        internal void Deactivate()
        {
            if (enabled)
                Call("OnDisable");
            Host.routines.RemoveAll(r => r.owner == this);
        }

        /// <summary>Runs the method of that name, public or private; false when there is none.</summary>
        internal bool Call(string methodName, object value = null)
        {
            return Run(methodName, value, out _);
        }

        private bool Run(string methodName, object value, out object result)
        {
            result = null;
            int count = value == null ? 0 : 1;
            string key = GetType().FullName + "." + methodName + "/" + count;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type type = GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == count);
                methods[key] = method;
            }
            if (method == null)
                return false;
            try
            {
                result = method.Invoke(this, count == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.Begin(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            object routine;
            Run(methodName, value, out routine);
            return Host.Begin(this, (IEnumerator)routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Host.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, methodName = methodName, at = Host.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>The host side: what Unity itself does around the scripts.</summary>
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator steps;
            public int frame;
            public double until;
        }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string methodName;
            public double at;
        }

        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static double time;
        private static int frameCount;

        /// <summary>Builds the scene of a level each time one is loaded.</summary>
        public static Action<int> levelBuilder;
        public static float frameLength = 1f / 30f;

        internal static Coroutine Begin(MonoBehaviour owner, IEnumerator steps, string name)
        {
            Routine routine = new Routine { owner = owner, steps = steps, name = name };
            routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        private static void Advance(Routine routine)
        {
            bool more = false;
            try
            {
                more = routine.steps.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            // Only WaitForSeconds delays a step by time; any other yielded value, such as a
            // Coroutine, resumes in the next frame, where Unity would wait for that coroutine to
            // finish.
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.frame = frameCount;
            routine.until = wait == null ? 0 : time + wait.seconds;
        }

        /// <summary>Destroys every object and forgets all timers, as a new start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToList())
                Object.Destroy(go);
            routines.Clear();
            invokes.Clear();
            time = 0;
            Input.Clear();
            Application.quitRequested = false;
            PlayerPrefs.Unload();
        }

        /// <summary>One frame: Start where due, Update, then due Invokes and coroutines.</summary>
        public static void Step()
        {
            frameCount++;
            time += frameLength;
            Time.deltaTime = frameLength;
            Time.time = (float)time;
            List<MonoBehaviour> behaviours = Object.FindObjectsOfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            // Only Start and Update run each frame; Unity also calls FixedUpdate and LateUpdate.
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.isActiveAndEnabled)
                    behaviour.Call("Update");
            }
            foreach (Invocation invocation in invokes.Where(i => time + 1e-6 >= i.at).ToList())
            {
                invokes.Remove(invocation);
                invocation.owner.Call(invocation.methodName);
            }
            foreach (Routine routine in routines.ToList())
            {
                if (routines.Contains(routine) && routine.frame < frameCount && time + 1e-6 >= routine.until)
                    Advance(routine);
            }
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameLength); i > 0; i--)
                Step();
        }

        public static void KeyUp(KeyCode key)
        {
            Input.keyUp = key;
            Step();
        }

        /// <summary>Presses the pointer at (x1, y1) in one frame and releases it at (x2, y2) in the next.</summary>
        public static void Swipe(float x1, float y1, float x2, float y2)
        {
            Input.mousePosition = new Vector3(x1, y1, 0);
            Input.mouseDown = true;
            Step();
            Input.mousePosition = new Vector3(x2, y2, 0);
            Input.mouseUp = true;
            Step();
        }

        /// <summary>The first object of that name, active or not.</summary>
        public static GameObject Find(string name)
        {
            return GameObject.all.FirstOrDefault(g => g.name == name);
        }

        /// <summary>The active objects, one a line, in place of a rendered screen.</summary>
        public static string Listing()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null))
                List(go.transform, "", text);
            return text.ToString();
        }

        private static void List(Transform transform, string indent, StringBuilder text)
        {
            GameObject go = transform.gameObject;
            if (!go.activeInHierarchy)
                return;
            text.Append(indent + go.name + " " + transform.position);
            UILabel label = go.GetComponent<UILabel>();
            UISprite sprite = go.GetComponent<UISprite>();
            if (label != null)
                text.Append(" \"" + label.text + "\"");
            if (sprite != null)
                text.Append(" [" + sprite.spriteName + "]");
            text.AppendLine();
            foreach (Transform child in transform)
                List(child, indent + "  ", text);
        }
    }
}
