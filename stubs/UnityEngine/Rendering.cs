// Stand-in for the Unity engine: rendering is not rebuilt; these components only hold their values.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear,
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp,
    }

    public class Texture : Object
    {
        private static int nextId = 1;
        private readonly int mId = nextId++;

        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }

        /// <summary>
        /// Returns a counter assigned at construction, starting at 1, instead of a graphics-API
        /// handle as in Unity.
        /// </summary>
        public int GetNativeTextureID()
        {
            return mId;
        }
    }

    public class Texture2D : Texture
    {
        internal byte[] data;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Format and mipmap are ignored here; Unity builds the texture in that format with mip
        /// levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture { get; set; }

        public void SetColor(string propertyName, Color value)
        {
            properties[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            return properties.TryGetValue(propertyName, out object value) ? (Color)value : Color.white;
        }

        public void SetFloat(string propertyName, float value)
        {
            properties[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            return properties.TryGetValue(propertyName, out object value) ? (float)value : 0f;
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        private Material mMaterial;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material material
        {
            // Returns the stored material itself, not a per-renderer copy of the shared material
            // as Unity does.
            get { return mMaterial ?? (mMaterial = new Material { name = name }); }
            set { mMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        public Vector2[] uv = new Vector2[0];
    }

    public class MeshFilter : Component
    {
        private Mesh mMesh;

        public Mesh mesh
        {
            get { return mMesh ?? (mMesh = new Mesh()); }
            set { mMesh = value; }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Simulation.objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && go.activeInHierarchy && camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class Light : Behaviour
    {
    }
}
