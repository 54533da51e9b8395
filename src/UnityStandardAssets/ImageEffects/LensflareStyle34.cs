/*
 * Three lens flare styles: Ghosting, Anamorphic, or both combined.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[Serializable]
	public enum LensflareStyle34
	{
		Ghosting,
		Anamorphic,
		Combined
	}
}
