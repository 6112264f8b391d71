// Stand-in for UnityEngine rendering (engine): renderers, assets, particles, cameras and the screen keep their settings; nothing is drawn.
#pragma warning disable CA2255 // the stand-ins hook into EngineHost when the assembly loads
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class Font : Object
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, unlike Unity, where Shader.Find returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Shader shader { get; set; }

        // No shading, so shader properties go nowhere.
        public void SetInt(string name, int value)
        {
        }

        public void SetVector(string name, Vector4 value)
        {
        }
    }

    public class Renderer : Component
    {
        private Material _material;
        [NonSerialized]
        private bool ownMaterial;

        // This renderer's own copy of its material (a new one when it has none), made on first use.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    _material = _material == null ? new Material() : Instantiate(_material);
                    ownMaterial = true;
                }
                return _material;
            }
            set
            {
                _material = value;
                ownMaterial = false;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// The fullscreen argument is ignored and width and height change at once in this stub,
        /// while Unity sets the fullscreen mode and applies the switch when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        [ModuleInitializer]
        internal static void Hook()
        {
            EngineHost.Resetting += () => SetResolution(1920, 1080, true);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                        return camera;
                }
                return null;
            }
        }

        // Orthographic view along the camera's forward axis: (0,0) bottom left, (1,1) top right, z the depth.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }
    }
}
