/*
 * Full-screen image effect that draws m_BloodTexture over the camera image through the material,
 * with the shader's _Alpha set to 1 when isRed is true and to 0 otherwise.
 */
using UnityEngine;

public class BloodScreen : PostEffectsBase {
	public Shader m_BloodScreenShader;
	public Material m_BloodScreenMaterial;
	public bool isRed;
	public Texture2D m_BloodTexture;
	public Material material
	{
		get
		{
			m_BloodScreenMaterial = CheckShaderAndCreateMaterial(m_BloodScreenShader, m_BloodScreenMaterial);
			return m_BloodScreenMaterial;
		}
	}
		
	void OnRenderImage(RenderTexture src,RenderTexture dest){
		if (material != null && m_BloodTexture != null) {
			if (isRed) {
				material.SetFloat ("_Alpha", 1f);
			} else {
				material.SetFloat ("_Alpha", 0f);
			}
			material.SetTexture ("_Red", m_BloodTexture);
			Graphics.Blit (src, dest, material);
		} 
		else 
		{
			// Without a usable material or blood texture, the frame is copied through unchanged.
			Graphics.Blit (src, dest);
		}
	}
}
