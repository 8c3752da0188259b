// Stand-in for MeshCombineUtility, Unity's old standard-asset script used by CombineChildren: merges meshes on the CPU.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
    // A struct as in the original: CombineChildren reuses one instance and changes subMeshIndex between adds.
    public struct MeshInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    // Vertices go through each instance's matrix, normals through its rotation part (normalised), and the triangles of
    // the instance's submesh are re-indexed by the vertices before them. generateStrips is ignored: the result is
    // always a plain triangle list in one submesh.
    public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
    {
        var vertices = new List<Vector3>();
        var normals = new List<Vector3>();
        var triangles = new List<int>();
        foreach (var c in combines)
        {
            if (c.mesh == null) continue;
            int offset = vertices.Count;
            Vector3[] v = c.mesh.vertices, nrm = c.mesh.normals;
            for (int i = 0; i < v.Length; i++)
            {
                vertices.Add(c.transform.MultiplyPoint(v[i]));
                normals.Add(i < nrm.Length ? c.transform.MultiplyVector(nrm[i]).normalized : Vector3.zero);
            }
            if (c.subMeshIndex >= 0 && c.subMeshIndex < c.mesh.subMeshCount)
                foreach (int t in c.mesh.GetTriangles(c.subMeshIndex)) triangles.Add(t + offset);
        }
        var mesh = new Mesh { name = "Combined Mesh" };
        mesh.SetVertices(vertices);
        mesh.SetNormals(normals);
        mesh.SetTriangles(triangles, 0);
        return mesh;
    }
}
