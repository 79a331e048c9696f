// A plain stand-in for the Unity engine's objects, components and transforms: only the members
// that the game's scripts call, written from those calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Marks a private field that the engine's serializer fills in from the scene.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Puts a copy of the object into the scene: its position, rotation and its components'
        /// field values, each renderer with a material of its own.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component component in original.components)
            {
                Component theCopy = component.Copy();
                theCopy.gameObject = copy;
                copy.components.Add(theCopy);
            }
            Scene.Add(copy);
            return copy;
        }

        // Takes effect at the frame's end.
        public static void Destroy(Object obj)
        {
            Scene.Destroy(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        public Transform transform = new Transform();
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);

        /// <summary>
        /// Turns the object so that its x axis points along the value.
        /// </summary>
        public Vector3 right
        {
            set { rotation = Quaternion.FromToRotation(new Vector3(1, 0, 0), value); }
        }
    }
}
