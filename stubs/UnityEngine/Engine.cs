// Stand-in for the Unity engine: the player loop. Lifecycle messages found by name on the most
// derived class, coroutines, Invoke, end-of-frame destruction, cloning, collider overlaps and levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        internal static readonly List<Exception> exceptions = new List<Exception>();
        internal static bool building;
        internal static int pendingLevel = -1;
        static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touchingSet = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float at;
            internal Invocation(MonoBehaviour owner, string method, float at) { this.owner = owner; this.method = method; this.at = at; }
        }

        // ---- messages -------------------------------------------------------------------------

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                if (found != null) break;
            }
            messages[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message by name; returns whether the component has it.</summary>
        internal static bool Call(Component target, string name, object value)
        {
            MethodInfo m = FindMessage(target.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { value != null && !pt.IsInstanceOfType(value) && value is IConvertible ? Convert.ChangeType(value, pt) : value };
            }
            try
            {
                object result = m.Invoke(target, args);
                // Any message that returns an IEnumerator is run as a coroutine in this stub,
                // whichever message it is.
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        // ---- activation -----------------------------------------------------------------------

        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake", null);
            if (c is Behaviour b && b.enabled && !c.destroyed && c.owner.activeInHierarchy) Call(c, "OnEnable", null);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable where the object's subtree changed its active state.</summary>
        internal static void RefreshActive(GameObject go)
        {
            if (building) return;
            bool now = go.activeInHierarchy;
            if (now != go.wasActive)
            {
                go.wasActive = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (now) { if (!c.awoken) Wake(c); else if (c is Behaviour b && b.enabled) Call(c, "OnEnable", null); }
                    else
                    {
                        if (c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable", null);
                        coroutines.RemoveAll(r => r.owner == c);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) RefreshActive(child.gameObject);
        }

        // ---- coroutines -----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            object y = co.routine.Current;
            co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : Time.time;
            co.waitingFor = y as Coroutine;
            if (y is IEnumerator nested) co.waitingFor = StartCoroutine(co.owner, nested, null);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!coroutines.Contains(co)) continue;
                if (co.owner.destroyed) { coroutines.Remove(co); continue; }
                if (co.waitingFor != null ? !co.waitingFor.done : Time.time < co.resumeAt) continue;
                Step(co);
            }
        }

        // ---- destruction ----------------------------------------------------------------------

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.owner.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken && c.owner.activeInHierarchy && c is Behaviour b && b.enabled) Call(c, "OnDisable", null);
            if (c.awoken) Call(c, "OnDestroy", null);
            c.destroyed = true;
            coroutines.RemoveAll(r => r.owner == c);
        }

        // ---- instantiation --------------------------------------------------------------------

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(source, null, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            clone.name = source.name + "(Clone)";
            if (source.prefab) clone.activeSelf = true;
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            if (!building) RefreshActive(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var clone = new GameObject(source.name, false) { activeSelf = source.activeSelf };
            map[source] = clone;
            map[source.transform] = clone.transform;
            Transform st = source.transform, ct = clone.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            if (parent != null) { ct.parentTransform = parent; parent.children.Add(ct); }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                clone.components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.children) CloneTree(child.gameObject, ct, map, pairs);
            return clone;
        }

        // Engine and plug-in classes keep all their state; game scripts copy what Unity serializes.
        static bool Serialized(FieldInfo f)
        {
            // The field's type is not checked here, unlike Unity, which leaves out fields of types
            // it cannot serialize, such as dictionaries and interfaces.
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            string asm = f.DeclaringType.Assembly.GetName().Name;
            if (asm == "UnityEngine" || asm == "Plugins") return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        // As Unity's serializer leaves a new script: its serialized strings, lists, arrays and
        // serializable classes are empty, not null.
        internal static void Defaults(Component c)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly && t.Assembly.GetName().Name != "Plugins"; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    Type ft = f.FieldType;
                    if (!Serialized(f) || f.GetValue(c) != null) continue;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if ((ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                             || (ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.IsClass
                                 && ft.GetConstructor(Type.EmptyTypes) != null))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
                 && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (depth > 7) return null;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsSerializable && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            // A reference this copier cannot clone ends up shared by the original and the clone
            // here, where Unity leaves such a field as the clone's own initializer set it.
            return v;
        }

        // ---- physics --------------------------------------------------------------------------

        static void Physics()
        {
            var live = new List<Collider>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                    {
                        if (c is Collider col && col.enabled && !col.destroyed) live.Add(col);
                        // Velocity moves the body once per frame with no gravity and no push-back,
                        // so overlapping bodies pass through each other instead of bouncing apart
                        // as in Unity.
                        if (c is Rigidbody rb && !rb.isKinematic && rb.velocity != Vector3.zero)
                            go.transform.position = go.transform.position + rb.velocity * Time.deltaTime;
                    }
            var now = new List<(Collider, Collider)>();
            var nowSet = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Colliders under one root never touch in this stub, even on separate
                    // rigidbodies that Unity would let collide.
                    if (a.gameObject.transform.root == b.gameObject.transform.root || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    nowSet.Add((a, b));
                    if (!touchingSet.Contains((a, b))) Contact(a, b);
                }
            // Only OnTriggerExit is sent when a pair parts; this stub sends no OnTriggerStay,
            // OnCollisionStay or OnCollisionExit, which Unity does.
            foreach (var pair in touching)
                if (!nowSet.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed && (pair.Item1.isTrigger || pair.Item2.isTrigger))
                {
                    Send(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
                    Send(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
                }
            touching = now;
            touchingSet = nowSet;
        }

        static void Contact(Collider a, Collider b)
        {
            // Triggers fire here with no rigidbody on either side, where Unity needs a rigidbody
            // on at least one of the two.
            if (a.isTrigger || b.isTrigger)
            {
                Send(a.gameObject, "OnTriggerEnter", b);
                if (!b.destroyed) Send(b.gameObject, "OnTriggerEnter", a);
                return;
            }
            Rigidbody ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
            // Both colliders need a non-kinematic rigidbody here, while in Unity one moving
            // rigidbody hitting a plain collider is enough for OnCollisionEnter.
            if (ra == null || ra.isKinematic || rbb == null || rbb.isKinematic) return;
            // The single contact point is the point of a's bounds nearest to the centre of b's
            // bounds, not where Unity's solver finds the surfaces meet.
            Vector3 point = a.ClosestPointOnBounds(b.bounds.center);
            Send(a.gameObject, "OnCollisionEnter", new Collision(b, point));
            if (!b.destroyed) Send(b.gameObject, "OnCollisionEnter", new Collision(a, point));
        }

        static void Send(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Call(c, message, arg);
        }

        // ---- frame ----------------------------------------------------------------------------

        static IEnumerable<Behaviour> Live()
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.enabled && !b.destroyed && b.awoken && go.activeInHierarchy) yield return b;
        }

        // Live checks each behaviour as it is reached, so one that an earlier call disabled is skipped.
        static void Each(string message)
        {
            foreach (Behaviour b in Live())
                if (b is MonoBehaviour && b.started) Call(b, message, null);
        }

        internal static void Frame(float seconds)
        {
            Time.Advance(seconds);
            foreach (Behaviour b in Live())
                if (!b.started && b is MonoBehaviour) { b.started = true; Call(b, "Start", null); }
            // FixedUpdate runs exactly once per frame on the frame's own time step, unlike Unity,
            // which runs it on a fixed step zero or more times per frame.
            Each("FixedUpdate");
            Physics();
            Each("Update");
            foreach (Invocation inv in invokes.ToArray())
                if (Time.time >= inv.at) { invokes.Remove(inv); if (!inv.owner.destroyed) Call(inv.owner, inv.method, null); }
            RunCoroutines();
            Each("LateUpdate");
            Renderer.UpdateVisibility();
            foreach (var p in pendingDestroy.ToArray())
                if (Time.time >= p.Value) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
            Input.EndFrame();
            if (pendingLevel >= 0) { int level = pendingLevel; pendingLevel = -1; LoadLevel(level); }
        }

        /// <summary>Destroys every object of the level, as a level change or the end of the run does.</summary>
        internal static void Unload()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
        }

        internal static void LoadLevel(int level)
        {
            Unload();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            touching.Clear();
            touchingSet.Clear();
            Application.loadedLevel = level;
            building = true;
            try
            {
                if (levels.TryGetValue(level, out Action build)) build();
                else Debug.Log("No builder for level " + level);
            }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) RefreshActive(go);
        }
    }
}
