// Stand-in for the Unity engine that VaM runs on: only the members that the plug-ins call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        /// <summary>Adds the component and runs its Awake at once, as Unity does.</summary>
        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.Send(behaviour, "Awake");
            }
            return component;
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Calls the message by name, found on the class or a base class, private ones too.</summary>
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            for (Type type = behaviour.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    method.Invoke(behaviour, null);
                    return;
                }
            }
        }
    }
}
