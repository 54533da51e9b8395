/*
 * Progress callback taking a message and a progress float, returning nothing.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public delegate void ProgressUpdateDelegate(string msg, float progress);
}
