//Stand-in for the Unity engine: objects, game objects, components and transforms
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Engine.objects holds the live game objects: the GameObject constructor adds each one,
    /// Destroy removes it, and Find and tag lookup search it.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        //True while the object exists
        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        //A copy of a game object, its components and its children, placed in the loaded scene
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only game objects can be cloned here, and the rotation is ignored; Unity also clones
            // components and applies the rotation.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.transform.position = position;
            return copy;
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return ((GameObject)original).Copy(parent);
        }

        //Take a game object and its children out of the loaded scene
        public static void Destroy(Object obj)
        {
            // Destroys at once, and only game objects; Unity waits until the end of the frame and
            // can also destroy a single component.
            GameObject gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            gameObject.transform.SetParent(null);
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(gameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        //A new object in the loaded scene
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public T GetComponent<T>()
        {
            // The transform is never put in the components list, so asking for it gives null;
            // Unity returns it.
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        //Call the method on each script of this object
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                Engine.Call(behaviour, methodName);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(o => o.tag == tag).ToArray();
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.angle = transform.angle;
            foreach (Component component in components)
            {
                copy.components.Add(component.Copy(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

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

        //The same component with the same field values, on another object
        internal Component Copy(GameObject other)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = other;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        //Run the coroutine to its first yield now, then on after each frame's updates
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.routines.Add((this, routine));
            }
        }

        public void StopAllCoroutines()
        {
            Engine.routines.RemoveAll(r => r.Item1 == this);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        //Turn about z, in degrees
        public float angle;
        public Transform parent;
        internal List<Transform> children = new List<Transform>();

        //Position in the world, through the parents' positions and scales
        public Vector3 position
        {
            // Parent angles are ignored here, while Unity also rotates the local position by each
            // parent's rotation.
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                Vector3 offset = parent == null ? value : value - parent.position;
                Vector3 scale = parent == null ? new Vector3(1f, 1f, 1f) : parent.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 up
        {
            get { return new Vector3(-MathF.Sin(angle * MathF.PI / 180f), MathF.Cos(angle * MathF.PI / 180f), 0f); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        //Hang this under another transform, keeping its local position
        public void SetParent(Transform other)
        {
            // Unity's one-argument SetParent keeps the world position instead.
            parent?.children.Remove(this);
            parent = other;
            other?.children.Add(this);
        }
    }
}
