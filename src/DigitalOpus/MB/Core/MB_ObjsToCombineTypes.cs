/*
 * Filters which objects to combine: prefabs only, scene objects only, or either.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public enum MB_ObjsToCombineTypes
	{
		prefabOnly = 0,
		sceneObjOnly = 1,
		dontCare = 2
	}
}
