// Stand-in for the Unity engine: renderers, meshes, materials, compute buffers, Graphics and GL. Only the members the scripts call; nothing is drawn, what the scripts set is kept.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader here, made on first request and reused after that; Unity returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            lock (s_shaders)
            {
                Shader shader;
                if (!s_shaders.TryGetValue(name, out shader))
                {
                    shader = new Shader();
                    shader.name = name;
                    s_shaders[name] = shader;
                }
                return shader;
            }
        }
    }

    // Keeps every property the scripts set, so the Get* methods return it.
    public class Material : Object
    {
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> m_textureScales = new Dictionary<string, Vector2>();
        readonly Dictionary<string, ComputeBuffer> m_buffers = new Dictionary<string, ComputeBuffer>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            enableInstancing = source.enableInstancing;
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
            m_textureScales = new Dictionary<string, Vector2>(source.m_textureScales);
            m_buffers = new Dictionary<string, ComputeBuffer>(source.m_buffers);
        }

        public Shader shader { get; set; }

        public bool enableInstancing { get; set; }

        // The frame of the last instanced draw with this material (0: never drawn).
        public int drawnFrame { get; internal set; }

        public void SetColor(string name, Color value)
        {
            m_colors[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            m_textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return m_textures.TryGetValue(name, out value) ? value : null;
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            m_textureScales[name] = value;
        }

        public void SetBuffer(string name, ComputeBuffer value)
        {
            m_buffers[name] = value;
        }

        // Not in Unity's Material: lets the player see which buffer a shader property holds.
        public ComputeBuffer GetBuffer(string name)
        {
            ComputeBuffer value;
            return m_buffers.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// This stub always returns true and sets up nothing; Unity returns false when the pass
        /// cannot be used, and callers should then draw nothing.
        /// </summary>
        public bool SetPass(int pass)
        {
            return true;
        }
    }

    public class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];
        Vector3[] m_normals = new Vector3[0];
        int[] m_triangles = new int[0];

        public Mesh()
        {
            name = "";
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy.m_vertices = (Vector3[])m_vertices.Clone();
            copy.m_normals = (Vector3[])m_normals.Clone();
            copy.m_triangles = (int[])m_triangles.Clone();
            copy.bounds = bounds;
            return copy;
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_vertices.Clone(); }
            set
            {
                m_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                if (m_normals.Length != m_vertices.Length)
                {
                    m_normals = new Vector3[0];
                }
            }
        }

        public int[] triangles
        {
            get { return (int[])m_triangles.Clone(); }
            set
            {
                int[] tris = value ?? new int[0];
                if (tris.Length % 3 != 0)
                {
                    Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
                    return;
                }
                foreach (int index in tris)
                {
                    if (index < 0 || index >= m_vertices.Length)
                    {
                        Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + tris.Length + ", VertexCount: " + m_vertices.Length);
                        return;
                    }
                }
                m_triangles = (int[])tris.Clone();
                RecalculateBounds();
            }
        }

        public int vertexCount
        {
            get { return m_vertices.Length; }
        }

        public Bounds bounds { get; set; }

        /// <summary>
        /// The submesh index is ignored here and the count covers all the triangles; Unity gives
        /// the count of only the submesh asked for.
        /// </summary>
        public uint GetIndexCount(int submesh)
        {
            return (uint)m_triangles.Length;
        }

        public void Clear()
        {
            m_vertices = new Vector3[0];
            m_normals = new Vector3[0];
            m_triangles = new int[0];
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = m_vertices[0];
            Vector3 max = m_vertices[0];
            foreach (Vector3 v in m_vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        // Area-weighted vertex normals from the triangles.
        public void RecalculateNormals()
        {
            Vector3[] normals = new Vector3[m_vertices.Length];
            for (int i = 0; i + 2 < m_triangles.Length; i += 3)
            {
                int a = m_triangles[i];
                int b = m_triangles[i + 1];
                int c = m_triangles[i + 2];
                Vector3 n = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
                normals[a] += n;
                normals[b] += n;
                normals[c] += n;
            }
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = normals[i].normalized;
            }
            m_normals = normals;
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_mesh;
        bool m_owned;
        object m_owner;

        public MeshFilter()
        {
            m_owner = this;
        }

        public Mesh sharedMesh
        {
            get { return m_mesh; }
            set
            {
                m_mesh = value;
                m_owned = false;
                m_owner = this;
            }
        }

        // As in Unity: reading gives this filter its own copy of a shared mesh (a new empty one if none).
        public Mesh mesh
        {
            get
            {
                if (m_mesh == null)
                {
                    m_mesh = new Mesh();
                    m_owned = true;
                    m_owner = this;
                }
                else if (!m_owned || m_owner != this)
                {
                    m_mesh = m_mesh.Copy();
                    m_owned = true;
                    m_owner = this;
                }
                return m_mesh;
            }
            set
            {
                m_mesh = value;
                m_owned = true;
                m_owner = this;
            }
        }
    }

    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];
        HashSet<Material> m_instances = new HashSet<Material>();
        object m_owner;

        public Renderer()
        {
            m_owner = this;
        }

        public bool enabled { get; set; } = true;

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public bool receiveShadows { get; set; } = true;

        // A clone made by Instantiate shares the original's state: it takes its own copy before changing it.
        void Own()
        {
            if (m_owner != this)
            {
                m_materials = (Material[])m_materials.Clone();
                m_instances = new HashSet<Material>();
                m_owner = this;
            }
        }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set
            {
                Own();
                if (m_materials.Length == 0)
                {
                    m_materials = new Material[1];
                }
                m_materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set
            {
                Own();
                m_materials = value == null ? new Material[0] : (Material[])value.Clone();
            }
        }

        Material Instance(int index)
        {
            Material m = m_materials[index];
            if (m != null && !m_instances.Contains(m))
            {
                m = new Material(m);
                m.name = m_materials[index].name + " (Instance)";
                m_materials[index] = m;
                m_instances.Add(m);
            }
            return m;
        }

        // As in Unity: reading gives this renderer its own copy of its material. A renderer of the
        // placeholder scene that has none gets a blank one.
        public Material material
        {
            get
            {
                Own();
                if (m_materials.Length == 0 || m_materials[0] == null)
                {
                    Material blank = new Material(Shader.Find("Standard"));
                    blank.name = "Default-Material";
                    sharedMaterial = blank;
                }
                return Instance(0);
            }
            set { sharedMaterial = value; }
        }

        // As in Unity: a new array of this renderer's own material copies; changing its entries changes nothing.
        public Material[] materials
        {
            get
            {
                Own();
                Material[] result = new Material[m_materials.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = Instance(i);
                }
                return result;
            }
            set { sharedMaterials = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];
        object m_lineOwner;

        public LineRenderer()
        {
            m_lineOwner = this;
        }

        void OwnPositions()
        {
            if (m_lineOwner != this)
            {
                m_positions = (Vector3[])m_positions.Clone();
                m_lineOwner = this;
            }
        }

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get { return m_positions.Length; }
            set
            {
                OwnPositions();
                int count = Math.Max(0, value);
                if (count != m_positions.Length)
                {
                    Array.Resize(ref m_positions, count);
                }
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            OwnPositions();
            m_positions[index] = position;
        }

        // As in Unity: sets the first positionCount points; positionCount is not changed.
        public void SetPositions(Vector3[] positions)
        {
            OwnPositions();
            Array.Copy(positions, m_positions, Math.Min(positions.Length, m_positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return m_positions[index];
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";

        public float characterSize { get; set; } = 1f;
    }

    public enum ComputeBufferType
    {
        Default = 0,
        IndirectArguments = 256
    }

    // Keeps a copy of the last data set, so the player can read what would be on the GPU.
    public class ComputeBuffer : IDisposable
    {
        Array m_data;

        public ComputeBuffer(int count, int stride) : this(count, stride, ComputeBufferType.Default)
        {
        }

        public ComputeBuffer(int count, int stride, ComputeBufferType type)
        {
            if (count <= 0 || stride <= 0)
            {
                throw new ArgumentException("ComputeBuffer count and stride must be positive (count " + count + ", stride " + stride + ")");
            }
            this.count = count;
            this.stride = stride;
            this.type = type;
        }

        public int count { get; private set; }

        public int stride { get; private set; }

        internal ComputeBufferType type { get; private set; }

        public void SetData(Array data)
        {
            if (data.Length > count)
            {
                throw new ArgumentException("SetData: array of " + data.Length + " elements is larger than the buffer (" + count + ")");
            }
            m_data = (Array)data.Clone();
        }

        public void GetData(Array data)
        {
            if (m_data != null)
            {
                Array.Copy(m_data, data, Math.Min(m_data.Length, data.Length));
            }
        }

        public void Release()
        {
            m_data = null;
        }

        public void Dispose()
        {
            Release();
        }
    }

    // Nothing is drawn: each material keeps the frame it was last drawn with.
    public static class Graphics
    {
        public static void DrawMeshInstancedIndirect(Mesh mesh, int submeshIndex, Material material, Bounds bounds, ComputeBuffer bufferWithArgs,
            int argsOffset = 0, ShadowCastingMode castShadows = ShadowCastingMode.On, bool receiveShadows = true, int layer = 0, Camera camera = null)
        {
            // Only the material is used: the mesh, bounds, args buffer and offset are never read,
            // so the instance count in the args buffer has no effect here.
            material.drawnFrame = Time.frameCount;
        }
    }

    // Immediate-mode drawing: nothing is kept.
    public static class GL
    {
        public const int QUADS = 7;

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void LoadOrtho()
        {
        }

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Color(Color c)
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// The value is stored as set and affects nothing here, whereas in Unity it sets the
        /// multisampling level used for rendering.
        /// </summary>
        public static int antiAliasing { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3
    }
}

namespace UnityEngine.Experimental.Rendering
{
    // No members: the scripts only import the namespace (using UnityEngine.Experimental.Rendering).
    public enum GraphicsFormat
    {
    }
}
