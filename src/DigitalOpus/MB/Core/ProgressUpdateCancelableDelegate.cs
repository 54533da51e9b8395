/*
 * Progress callback with a message and a progress float that returns a bool.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public delegate bool ProgressUpdateCancelableDelegate(string msg, float progress);
}
