/*
 * Lists three validation strengths, none, quick and robust, numbered zero to two.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public enum MB2_ValidationLevel
	{
		none,
		quick,
		robust
	}
}
