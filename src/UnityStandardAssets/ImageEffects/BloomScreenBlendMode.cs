/*
 * Two bloom blend modes, Screen and Add, serializable for the inspector.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[Serializable]
	public enum BloomScreenBlendMode
	{
		Screen,
		Add
	}
}
