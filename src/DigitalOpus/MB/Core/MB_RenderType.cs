/*
 * Distinguishes plain mesh renderers from skinned mesh renderers in two values.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public enum MB_RenderType
	{
		meshRenderer,
		skinnedMeshRenderer
	}
}
