// Stand-in for Unity's player loop: scene loading with fresh static state, Awake/OnEnable/Start/
// Update/OnDisable in Unity's order, Instantiate and Destroy. Not part of Unity's API: the host
// (example/, tests/) sets it up and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Application.dataPath: the folder that holds Resources/.</summary>
        public static string DataPath = "";
        /// <summary>The file PlayerPrefs are kept in; null keeps them in memory.</summary>
        public static string PrefsPath;
        /// <summary>Where Debug writes.</summary>
        public static TextWriter Log = TextWriter.Null;
        /// <summary>Errors and exceptions logged since the scene loaded.</summary>
        public static List<string> Errors = new List<string>();
        public static float FrameTime = 1f / 60f;

        internal static List<GameObject> roots = new List<GameObject>();
        private static bool loading;
        private static Dictionary<FieldInfo, object> initial;
        private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Starts from fresh static state, as Unity does at each play start, builds the scene with
        /// Awake held back, then wakes every active object in the order it was made.
        /// </summary>
        public static void LoadScene(Action build)
        {
            ResetStatics();
            roots.Clear();
            Errors.Clear();
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (MonoBehaviour behaviour in Behaviours(roots))
            {
                Wake(behaviour);
            }
        }

        /// <summary>
        /// Only Start and Update are driven; FixedUpdate, LateUpdate, coroutines and rendering,
        /// which Unity also runs each frame, do not happen here.
        /// </summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();
            foreach (MonoBehaviour behaviour in Behaviours(roots))
            {
                if (Live(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours(roots))
            {
                if (Live(behaviour) && behaviour.started)
                {
                    Call(behaviour, "Update");
                }
            }
            DG.Tweening.DOTween.Step(Time.deltaTime);
            Input.EndFrame();
        }

        public static void Frames(float seconds)
        {
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime)
            {
                Frame();
            }
        }

        /// <summary>Every object of the scene, depth first, inactive ones too.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            return Walk(roots, false);
        }

        private static List<GameObject> Walk(IEnumerable<GameObject> from, bool activeOnly)
        {
            List<GameObject> list = new List<GameObject>();
            Stack<Transform> stack = new Stack<Transform>(from.Select(go => go.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform transform = stack.Pop();
                if (activeOnly && !transform.gameObject.activeSelfValue)
                {
                    continue;
                }
                list.Add(transform.gameObject);
                for (int i = transform.children.Count - 1; i >= 0; i--)
                {
                    stack.Push(transform.children[i]);
                }
            }
            return list;
        }

        private static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> from)
        {
            return Walk(from, true).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        private static bool Live(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                Call(behaviour, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (loading || was == now)
            {
                return;
            }
            if (now)
            {
                foreach (MonoBehaviour behaviour in Behaviours(new[] { go }))
                {
                    Wake(behaviour);
                }
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Concat(Behaviours(go.transform.children.Select(t => t.gameObject))))
            {
                if (behaviour.awoken && behaviour.enabled && !behaviour.destroyed)
                {
                    Call(behaviour, "OnDisable");
                }
            }
        }

        internal static void Added(Component component)
        {
            if (!loading && component is MonoBehaviour behaviour)
            {
                Wake(behaviour);
            }
        }

        /// <summary>
        /// Calls a lifecycle or message method by name; an exception is logged and the frame goes
        /// on. Returns whether the method exists.
        /// </summary>
        internal static bool Call(Component target, string methodName)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    // Only parameterless methods are found and any return value is dropped, so a
                    // Start written as an IEnumerator never runs its body here, while Unity starts
                    // it as a coroutine.
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, methodName)] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        /// <summary>
        /// Destruction takes effect at once, unlike Unity, which waits until the end of the frame,
        /// and neither OnDisable nor OnDestroy is called, though Unity sends both.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.destroyed = true;
                if (go.transform.parentValue != null)
                {
                    go.transform.parentValue.children.Remove(go.transform);
                }
                roots.Remove(go);
                foreach (Transform child in go.transform.children.ToList())
                {
                    Destroy(child.gameObject);
                }
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            if (obj != null)
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// Copies a prefab's objects and the serialised fields of their components; references
        /// inside the prefab point at the copy, others stay as they are.
        /// </summary>
        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy = CloneObject(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    foreach (FieldInfo field in SerializedFields(from.GetType()))
                    {
                        field.SetValue(pair.Value, CloneValue(field.GetValue(from), map));
                    }
                }
            }
            loading = wasLoading;
            ActiveChanged(copy, false);
            return (T)map[original];
        }

        private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            Transform from = source.transform;
            Transform to = copy.transform;
            map[from] = to;
            if (parent != null)
            {
                to.SetParent(parent, false);
            }
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localRotation = from.localRotation;
            if (from is RectTransform rect)
            {
                ((RectTransform)to).rect = rect.rect;
            }
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy.Attach(made);
                    map[component] = made;
                }
            }
            foreach (Transform child in from.children)
            {
                CloneObject(child.gameObject, to, map);
            }
            return copy;
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate)
            {
                return value;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (value is IList list)
            {
                IList copy = value is Array array
                    ? Array.CreateInstance(array.GetType().GetElementType(), array.Length)
                    : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    object item = CloneValue(list[i], map);
                    if (copy.IsFixedSize)
                    {
                        copy[i] = item;
                    }
                    else
                    {
                        copy.Add(item);
                    }
                }
                return copy;
            }
            if (!value.GetType().IsSerializable)
            {
                return value;
            }
            object made = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo field in SerializedFields(value.GetType()))
            {
                field.SetValue(made, CloneValue(field.GetValue(value), map));
            }
            return made;
        }

        /// <summary>
        /// Unity's serialisation rule: public instance fields and [SerializeField] private ones.
        /// </summary>
        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            // Unlike Unity, the field's type is not checked, so delegates, dictionaries,
            // interfaces and other types Unity does not serialise are copied too; CloneValue
            // carries a delegate over by reference.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized && !field.IsInitOnly)
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>
        /// Sets every static field of the game's scripts and of these stand-ins back to the value it
        /// had when the first scene loaded; an object there is replaced by a new empty one.
        /// </summary>
        private static void ResetStatics()
        {
            bool first = initial == null;
            if (first)
            {
                initial = new Dictionary<FieldInfo, object>();
                Assembly.Load("Assembly-CSharp");
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly != typeof(Engine).Assembly && assembly.GetName().Name != "Assembly-CSharp")
                {
                    continue;
                }
                foreach (Type type in assembly.GetTypes())
                {
                    if (type == typeof(Engine) || type.ContainsGenericParameters)
                    {
                        continue;
                    }
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsLiteral || field.IsInitOnly)
                        {
                            continue;
                        }
                        if (first)
                        {
                            initial[field] = field.GetValue(null);
                        }
                        else if (initial.TryGetValue(field, out object value))
                        {
                            field.SetValue(null, Fresh(value));
                        }
                    }
                }
            }
        }

        private static object Fresh(object value)
        {
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
            {
                return value;
            }
            bool empty = value.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null;
            return empty ? Activator.CreateInstance(value.GetType(), true) : value;
        }
    }
}
