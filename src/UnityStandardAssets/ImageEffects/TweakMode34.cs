/*
 * Two tweak modes, Basic and Complex, serializable for the inspector.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[Serializable]
	public enum TweakMode34
	{
		Basic,
		Complex
	}
}
