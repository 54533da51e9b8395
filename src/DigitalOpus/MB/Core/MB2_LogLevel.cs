/*
 * Orders log verbosity from none through trace, six levels numbered from zero.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public enum MB2_LogLevel
	{
		none,
		error,
		warn,
		info,
		debug,
		trace
	}
}
