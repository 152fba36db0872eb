// Stand-in for Unity's Instantiate: clones a GameObject tree with new components (their constructors run),
// copies the serialized field values and points references into the cloned tree at the clones.
// Game scripts' fields follow Unity's rule (public or [SerializeField]; Object refs, values, strings,
// arrays/Lists and [Serializable] classes); the engine stand-ins' own fields are all copied that way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050 // IsSerializable and IsNotSerialized read the [Serializable] and [NonSerialized] marks

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)src == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            GameObject root = Copy(src, map, pairs);
            foreach (Component a in pairs)
            {
                var b = (Component)map[a];
                if (a is Behaviour ba) ((Behaviour)b).enabledFlag = ba.enabledFlag;
                CopyFields(a, b, a.GetType(), map, 0);
            }
            Transform rt = root.transform, st = src.transform;
            if (parent != null) rt.Link(parent);
            else { rt.localPosition = st.position; rt.localRotation = st.rotation; }
            if (placed) { rt.position = pos; rt.rotation = rot; }
            root.name = src.name + "(Clone)";
            if (root.activeInHierarchy) Player.ActiveChanged(root, true);
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject Copy(GameObject s, Dictionary<object, object> map, List<Component> pairs)
        {
            Transform st = s.transform;
            var g = new GameObject(s.name, st.GetType(), false) { tag = s.tag, layer = s.layer };
            g.active = s.activeSelf;
            Transform t = g.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[s] = g;
            map[st] = t;
            pairs.Add(st);
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
                pairs.Add(c);
            }
            foreach (Transform child in st.children) Copy(child.gameObject, map, pairs).transform.Link(t);
            return g;
        }

        static bool IsEngine(Type t)
        {
            return t.Namespace == null ? t.Name.StartsWith("tk2d") : t.Namespace.StartsWith("UnityEngine");
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform))
                    continue;
                bool engine = IsEngine(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    object v;
                    if (TryCopy(f.GetValue(from), f.FieldType, map, depth, out v)) f.SetValue(to, v);
                }
            }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && t.IsSerializable && t.Assembly == typeof(Cloner).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        // False when the field is not serialized: it keeps what the new object's constructor gave it.
        static bool TryCopy(object v, Type type, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            if (type.IsValueType || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type))
            {
                object r;
                if (v != null && map.TryGetValue(v, out r)) result = r;
                return true;
            }
            if (depth > 7 || !Serializable(type)) return false;
            // A null field of a [Serializable] class type stays null in the clone here. Unity's
            // serializer does not keep null for such fields and gives the clone a new default
            // instance.
            if (v == null) return true;
            if (type.IsArray)
            {
                Type elem = type.GetElementType();
                var from = (Array)v;
                Array arr = Array.CreateInstance(elem, from.Length);
                for (int i = 0; i < from.Length; i++)
                {
                    object e;
                    TryCopy(from.GetValue(i), elem, map, depth + 1, out e);
                    arr.SetValue(e, i);
                }
                result = arr;
            }
            else if (IsList(type))
            {
                Type elem = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v)
                {
                    object e;
                    TryCopy(item, elem, map, depth + 1, out e);
                    list.Add(e);
                }
                result = list;
            }
            else
            {
                // The copy takes the value's runtime type, so a subclass instance stays a subclass
                // with all its fields. Unity's default serialization goes by the field's declared
                // type, so its clone drops the subclass and that subclass's extra fields.
                Type real = v.GetType();
                object copy = real.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(real, true) : RuntimeHelpers.GetUninitializedObject(real);
                CopyFields(v, copy, real, map, depth + 1);
                result = copy;
            }
            return true;
        }
    }
}
