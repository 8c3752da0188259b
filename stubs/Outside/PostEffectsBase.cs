// Stand-in for PostEffectsBase, the base of Unity's standard-asset image effects: only the material helper the game calls.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
    // No shader gives no material; the given material is kept while it uses this shader, else a new one is made.
    protected Material CheckShaderAndCreateMaterial(Shader shader, Material material)
    {
        if (shader == null) return null;
        if (material != null && material.shader == shader) return material;
        return new Material(shader);
    }
}
