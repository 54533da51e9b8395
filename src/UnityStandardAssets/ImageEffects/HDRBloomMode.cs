/*
 * Three HDR bloom settings, Auto, On and Off, serializable for the inspector.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[Serializable]
	public enum HDRBloomMode
	{
		Auto,
		On,
		Off
	}
}
