// Stand-in for the Unity engine: game objects and their transforms (positions add up along the parents).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        bool active = true;

        public readonly int id;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            id = Engine.Register(this);
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsPrefab => transform.parent == null ? prefab : transform.parent.gameObject.IsPrefab;

        /// <summary>
        /// Only a flag is set. Unity also sends OnEnable or OnDisable, and this stub sends neither.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.owner = this;
            components.Add(component);
            Engine.Register(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found) return found;
            return default;
        }

        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localEuler;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only parent positions are added. Unity also applies the parents' rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        // Angles read back between 0 and 360, as Unity gives them.
        public Vector3 localEulerAngles { get => Wrap(localEuler); set => localEuler = value; }

        public Vector3 eulerAngles
        {
            // Parent and child Euler angles are added component by component. Unity composes them
            // as rotations instead.
            get => Wrap(parentTransform == null ? localEuler : parentTransform.eulerAngles + localEuler);
            set => localEuler = parentTransform == null ? value : value - parentTransform.eulerAngles;
        }

        public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.euler; }

        public Vector3 forward
        {
            get
            {
                Vector3 a = eulerAngles * (MathF.PI / 180);
                return new Vector3(MathF.Sin(a.y) * MathF.Cos(a.x), -MathF.Sin(a.x), MathF.Cos(a.y) * MathF.Cos(a.x));
            }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 p = position, e = eulerAngles;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = p;
            eulerAngles = e;
        }

        public void LookAt(Transform target)
        {
            if (!target) return;
            Vector3 d = target.position - position;
            float flat = MathF.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3(-MathF.Atan2(d.y, flat), MathF.Atan2(d.x, d.z), 0) * (180 / MathF.PI);
        }

        public void RotateAroundLocal(Vector3 axis, float angle) => localEuler += axis * (angle * 180 / MathF.PI);

        static float Wrap(float a) => a - 360 * MathF.Floor(a / 360);
        static Vector3 Wrap(Vector3 v) => new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z));
    }
}
