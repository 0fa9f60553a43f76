// Stands in for the Unity engine: objects, components, transforms and behaviours.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static Transform Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The clone is a new empty object without the original's components or children; Unity
            // copies the whole object.
            Transform clone = new GameObject(original.name + "(Clone)").transform;
            clone.position = position;
            clone.rotation = rotation;
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        // Enters the current scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity.
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                    return found;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                SceneManager.fresh.Add(behaviour);
            return component;
        }

        public static GameObject Find(string name)
        {
            // Inactive objects are found too, unlike Unity, whose Find returns only active ones.
            return SceneManager.objects.Find(o => o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform parentTransform;

        public Vector3 position
        {
            // Parent scale is ignored here, while Unity's world position includes it.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set
            {
                if (parent == null)
                    localPosition = value;
                else
                    localPosition = new Quaternion(-parent.rotation.x, -parent.rotation.y, -parent.rotation.z, parent.rotation.w) * (value - parent.position);
            }
        }

        // Keeps the world position, as a new child stays where it was.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 keep = position;
                parentTransform = value;
                position = keep;
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value, Vector3.up); }
        }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            SceneManager.invokes.Add((Time.time + time, this, methodName));
        }

        // Calls a message such as Update or OnTriggerEnter, public or not, where the script has it.
        internal void Send(string method, params object[] args)
        {
            MethodInfo found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null)
                found.Invoke(this, args);
        }
    }
}
