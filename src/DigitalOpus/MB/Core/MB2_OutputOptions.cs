/*
 * Lists three output choices: scene object, mesh assets in place, or prefab.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public enum MB2_OutputOptions
	{
		bakeIntoSceneObject,
		bakeMeshAssetsInPlace,
		bakeIntoPrefab
	}
}
