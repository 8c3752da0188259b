// Stand-in for Unity's rendering data (Shader, Material, RenderTexture, Graphics, Mesh, MeshFilter, Renderer): plain data, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object { }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Renderer owner; // the renderer this copy was made for by Renderer.material

        Material() : this((Shader)null) { } // a material asset loaded from Resources
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            scales = new Dictionary<string, Vector2>(source.scales);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
    }

    public class RenderTexture : Texture { }

    // Copies no pixels.
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null); }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        int[][] m_SubMeshes = { new int[0] };

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        // All submeshes' triangles in order; setting makes a single submesh.
        public int[] triangles
        {
            get { var all = new List<int>(); foreach (var s in m_SubMeshes) all.AddRange(s); return all.ToArray(); }
            set { m_SubMeshes = new[] { value == null ? new int[0] : (int[])value.Clone() }; }
        }
        public int subMeshCount
        {
            get => m_SubMeshes.Length;
            set
            {
                var n = new int[System.Math.Max(0, value)][];
                for (int i = 0; i < n.Length; i++) n[i] = i < m_SubMeshes.Length ? m_SubMeshes[i] : new int[0];
                m_SubMeshes = n;
            }
        }

        public int[] GetTriangles(int submesh)
        {
            if (submesh < 0 || submesh >= m_SubMeshes.Length) throw new System.IndexOutOfRangeException("Failed getting triangles. Submesh index is out of bounds.");
            return (int[])m_SubMeshes[submesh].Clone();
        }
        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh < 0) throw new System.IndexOutOfRangeException("Submesh index is out of bounds.");
            // Unlike Unity, which reports an error and changes nothing when the submesh index is
            // at or past subMeshCount, this stub grows subMeshCount to fit the index.
            if (submesh >= m_SubMeshes.Length) subMeshCount = submesh + 1;
            // Unity rejects triangle indices that point past the vertex count; this stub accepts
            // any indices without checking them.
            m_SubMeshes[submesh] = triangles == null ? new int[0] : (int[])triangles.Clone();
        }
        public void SetTriangles(List<int> triangles, int submesh) { SetTriangles(triangles?.ToArray(), submesh); }
        public void GetVertices(List<Vector3> vertices) { vertices.Clear(); vertices.AddRange(m_Vertices); }
        public void GetNormals(List<Vector3> normals) { normals.Clear(); normals.AddRange(m_Normals); }
        public void SetVertices(List<Vector3> inVertices) { m_Vertices = inVertices.ToArray(); }
        public void SetNormals(List<Vector3> inNormals) { m_Normals = inNormals.ToArray(); }

        // Axis-aligned bounds of the vertices in mesh space (false when there are none); used by the collider spheres.
        internal bool GetBounds(out Vector3 center, out Vector3 extents)
        {
            center = extents = Vector3.zero;
            if (m_Vertices.Length == 0) return false;
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (var v in m_Vertices)
            {
                min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
            }
            center = (min + max) * 0.5f; extents = (max - min) * 0.5f;
            return true;
        }
    }

    // `mesh` and `sharedMesh` are the same Mesh object here.
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] m_Materials = new Material[0];

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { var a = (Material[])m_Materials.Clone(); if (a.Length == 0) a = new Material[1]; a[0] = value; m_Materials = a; }
        }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }

        // As Unity: the first access makes this renderer its own copy of the material.
        public Material material
        {
            get { Own(); return sharedMaterial; }
            set => sharedMaterial = value;
        }

        void Own()
        {
            Material[] a = null;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                var m = m_Materials[i];
                if (m == null || m.owner == this) continue;
                a ??= (Material[])m_Materials.Clone();
                a[i] = new Material(m) { name = m.name + " (Instance)", owner = this };
            }
            if (a != null) m_Materials = a;
        }
    }

    public class MeshRenderer : Renderer { }
}
