/*
 * Declares the hooks a texture blender provides, by their signatures: matching a shader name, a
 * call before tinting a texture property, per-pixel color changes, comparing and copying
 * non-texture material properties, and a color for a material with no texture.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public interface TextureBlender
	{
		bool DoesShaderNameMatch(string shaderName);
		void OnBeforeTintTexture(Material sourceMat, string shaderTexturePropertyName);
		Color OnBlendTexturePixel(string shaderPropertyName, Color pixelColor);
		bool NonTexturePropertiesAreEqual(Material a, Material b);
		void SetNonTexturePropertyValuesOnResultMaterial(Material resultMaterial);
		Color GetColorIfNoTexture(Material m, ShaderTextureProperty texPropertyName);
	}
}
