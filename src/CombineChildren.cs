/*
 * At Start, merges the meshes of every enabled renderer on this object and its children into one
 * mesh per shared material, using MeshCombineUtility. Each mesh is first brought into this
 * object's local space, and its renderer is then disabled. With a single material the combined
 * mesh goes on this object itself; with several, each material gets a new child named Combined
 * mesh.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour
{
    public bool generateTriangleStrips = true;

    void Start()
    {
        MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
        Matrix4x4 myTransform = transform.worldToLocalMatrix;
        Hashtable materialToMesh = new Hashtable();

        for (int i = 0; i < filters.Length; i++)
        {
            MeshFilter filter = filters[i];
            Renderer curRenderer = filters[i].GetComponent<Renderer>();
            MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();
            instance.mesh = filter.sharedMesh;
            if (curRenderer != null && curRenderer.enabled && instance.mesh != null)
            {
                // Goes from the child's local space to world space and then into this object's
                // local space, so the combined vertices line up under this transform.
                instance.transform = myTransform * filter.transform.localToWorldMatrix;

                Material[] materials = curRenderer.sharedMaterials;
                for (int m = 0; m < materials.Length; m++)
                {
                    // Materials beyond the submesh count reuse the last submesh: three materials
                    // on a two-submesh mesh give indices 0, 1, 1.
                    instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);

                    // Instances are grouped by material reference, so children that share one
                    // material end up in the same combined mesh.
                    ArrayList objects = (ArrayList)materialToMesh[materials[m]];
                    if (objects != null)
                    {
                        objects.Add(instance);
                    }
                    else
                    {
                        objects = new ArrayList();
                        objects.Add(instance);
                        materialToMesh.Add(materials[m], objects);
                    }
                }

                curRenderer.enabled = false;
            }
        }

        foreach (DictionaryEntry de in materialToMesh)
        {
            ArrayList elements = (ArrayList)de.Value;
            MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

            if (materialToMesh.Count == 1)
            {
                if (GetComponent(typeof(MeshFilter)) == null) gameObject.AddComponent(typeof(MeshFilter));
                if (!(GetComponent<MeshRenderer>())) gameObject.AddComponent<MeshRenderer>();
                ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
                GetComponent<Renderer>().material = (Material)de.Key;
                // Enabled again here because this object's own renderer may have been disabled in
                // the loop above.
                GetComponent<Renderer>().enabled = true;
            }
            else
            {
                GameObject go = new GameObject("Combined mesh");
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                // An identity local transform keeps the vertices, which are already in this
                // object's local space, in place.
                go.transform.localPosition = Vector3.zero;
                go.AddComponent(typeof(MeshFilter));
                go.AddComponent<MeshRenderer>();
                go.GetComponent<Renderer>().material = (Material)de.Key;
                ((MeshFilter)go.GetComponent(typeof(MeshFilter))).mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
            }
        }
    }
}
