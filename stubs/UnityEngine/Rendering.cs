// Engine stand-in: camera, meshes, materials, renderers, sprites, particles and animators as plain data.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Color backgroundColor = Color.black;
        public DepthTextureMode depthTextureMode;

        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // A perspective ray through the screen point, from the camera's position.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            float x = (position.x / Screen.width * 2 - 1) * tan * aspect;
            float y = (position.y / Screen.height * 2 - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name yields a new shader, even one that does not exist, where Unity returns null for
        /// an unknown shader.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The arguments are dropped, so the sprite keeps no texture, rect or pivot as Unity's
        /// would.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public enum ParticleSystemSimulationSpace { Local, World, Custom }

    public class ParticleSystem : Component
    {
        Color startColor = Color.white;
        ParticleSystemSimulationSpace simulationSpace;
        Transform customSimulationSpace;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public Color startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }

            public ParticleSystemSimulationSpace simulationSpace
            {
                get => system.simulationSpace;
                set => system.simulationSpace = value;
            }

            public Transform customSimulationSpace
            {
                get => system.customSimulationSpace;
                set => system.customSimulationSpace = value;
            }
        }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        public static int StringToHash(string name)
        {
            // .NET randomizes string hashes per process, so these ids differ between runs, unlike
            // Unity's hash, which is stable.
            int hash = name.GetHashCode();
            names[hash] = name;
            return hash;
        }

        public void SetTrigger(string name) => Debug.Log("Animator " + gameObject.name + ": trigger " + name);
        public void SetTrigger(int id) => SetTrigger(names.TryGetValue(id, out var name) ? name : id.ToString());
    }
}
