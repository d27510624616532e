// Stand-in for the Unity engine: materials, renderers and the camera, without drawing anything.
using System.Collections.Generic;

namespace UnityEngine {
    public class Material : Object {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(string name) {
            this.name = name;
        }

        public Material(Material source) {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetColor(string name, Color value) {
            colors[name] = value;
        }

        public Color GetColor(string name) {
            Color value;
            colors.TryGetValue(name, out value);
            return value;
        }
    }

    public class MeshRenderer : Component {
        private Material[] shared = new Material[1];
        private bool instanced;

        /// <summary>
        /// Reading it the first time gives this renderer its own copy of its material.
        /// </summary>
        public Material material {
            get {
                if (!instanced) {
                    shared[0] = new Material(shared[0]);
                    instanced = true;
                }
                return shared[0];
            }
            set {
                shared[0] = value;
                instanced = false;
            }
        }

        public Material[] materials {
            get { return shared; }
            set {
                shared = value;
                instanced = false;
            }
        }
    }

    public class Camera : Component {
        public int pixelWidth = 800;
        public int pixelHeight = 600;

        /// <summary>
        /// The first camera active in the scene.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        public Vector3 ScreenToViewportPoint(Vector3 position) {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }
    }
}
