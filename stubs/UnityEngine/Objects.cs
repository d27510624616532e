// Stand-in for the Unity engine: the scene of objects, components, messages and coroutines that the
// scripts in src/ run in. SceneManager's RunFrame and Clear are the host's part.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    /// <summary>
    /// Unity's Object overloads == so that a destroyed object compares equal to null. This stub has
    /// neither that operator nor Destroy.
    /// </summary>
    public class Object {
        public string name;

        // The first component of type T on an object active in the scene.
        public static T FindObjectOfType<T>() where T : Object {
            foreach (GameObject obj in SceneManager.objects) {
                T found = obj.activeInHierarchy ? obj.GetComponent<T>() : null;
                if (found != null) {
                    return found;
                }
            }
            return null;
        }
    }

    public class GameObject : Object {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            SceneManager.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            // When a component is added to an active object, Unity sends Awake and then OnEnable.
            // This stub sends only OnEnable and never sends Awake anywhere.
            if (activeInHierarchy) {
                (component as MonoBehaviour)?.Send("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() {
            foreach (Component component in components) {
                if (component is T found) {
                    return found;
                }
            }
            return default(T);
        }

        // OnEnable or OnDisable goes to the behaviours of each object whose activeInHierarchy changes.
        public void SetActive(bool value) {
            List<GameObject> scene = new List<GameObject>(SceneManager.objects);
            List<bool> before = scene.ConvertAll(obj => obj.activeInHierarchy);
            active = value;
            for (int i = 0; i < scene.Count; i++) {
                if (scene[i].activeInHierarchy != before[i]) {
                    foreach (Component component in scene[i].components) {
                        (component as MonoBehaviour)?.Activate(!before[i]);
                    }
                }
            }
        }

        // Only objects active in the hierarchy are found.
        public static GameObject Find(string name) {
            foreach (GameObject obj in SceneManager.objects) {
                if (obj.name == name && obj.activeInHierarchy) {
                    return obj;
                }
            }
            return null;
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component {
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        private Transform parentTransform;
        private List<Transform> children = new List<Transform>();

        public Transform parent {
            get { return parentTransform; }
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) {
            return children[index];
        }

        public Quaternion rotation {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void Translate(Vector3 translation) {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo) {
            position = position + (relativeTo == Space.World ? translation : rotation * translation);
        }
    }

    /// <summary>
    /// Unity's MonoBehaviour has an enabled flag, and a disabled behaviour gets no Start or Update.
    /// This stub has no such flag, so every behaviour on an active object gets both.
    /// </summary>
    public class MonoBehaviour : Component {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine coroutine = new Coroutine();
            coroutine.owner = this;
            coroutine.routine = routine;
            SceneManager.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) {
            coroutine.done = true;
        }

        internal void Activate(bool enabled) {
            if (enabled) {
                Send("OnEnable");
                return;
            }
            Send("OnDisable");
            foreach (Coroutine coroutine in SceneManager.coroutines) {
                if (coroutine.owner == this) {
                    coroutine.done = true;
                }
            }
        }

        // Unity calls its messages by name, whatever their access.
        internal void Send(string message) {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, null);
        }
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        private float waited;

        internal void Step() {
            waited = 0;
            if (!routine.MoveNext()) {
                done = true;
            }
        }

        // A coroutine goes on the frame after a yield, or once its WaitForSeconds have passed.
        internal bool Ready() {
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            waited += Time.deltaTime;
            return wait == null || waited >= wait.seconds;
        }
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public static class Time {
        public static float deltaTime;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        // Host side: one frame; Start where not yet run, Update, then the coroutines begun before it.
        public static void RunFrame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Coroutine[] running = coroutines.ToArray();
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject obj in objects) {
                if (obj.activeInHierarchy) {
                    behaviours.AddRange(obj.components.OfType<MonoBehaviour>());
                }
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                if (!behaviour.started) {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                behaviour.Send("Update");
            }
            foreach (Coroutine coroutine in running) {
                if (!coroutine.done && coroutine.Ready()) {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Host side: empties the scene so that a new one can be loaded.
        public static void Clear() {
            objects.Clear();
            coroutines.Clear();
        }
    }
}
