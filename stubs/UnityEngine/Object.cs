// Stand-in of the Unity engine for running these scripts here: objects, components and the
// transform tree. Only the members that the scripts, the example and the tests use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>A copy of the object with its children and components, placed in the running scene.</summary>
        public static GameObject Instantiate(GameObject original) => Engine.Copy(original);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy(original);
            copy.transform.position = position;
            return copy;
        }

        /// <summary>Destroys the object at the end of the frame in which t seconds of game time have passed.</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroyAt.Add((obj, Time.time + t));
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        internal bool inScene => transform.parent == null ? !prefab && !destroyed : transform.parent.gameObject.inScene;

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Adds the component; its Awake runs at once when the object is in the scene.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (inScene) Engine.Call(component, "Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the coroutine to its first yield now, then on from the frames that end its waits.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                if (value == null) Engine.roots.Add(gameObject);
                else Engine.roots.Remove(gameObject);
            }
        }

        public Transform GetChild(int index) => children[index];
    }
}
