/*
 * Serializable category enum with three values: Red, Green and Blue.
 */
using UnityEngine;

[System.Serializable]
public enum MstItemCategory
{
	Red,
	Green,
	Blue
}
