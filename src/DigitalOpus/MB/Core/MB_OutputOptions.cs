/*
 * Lists four output targets, including baking texture atlases only.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public enum MB_OutputOptions
	{
		bakeIntoPrefab,
		bakeMeshsInPlace,
		bakeTextureAtlasesOnly,
		bakeIntoSceneObject
	}
}
