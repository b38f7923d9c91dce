/*
 * Defines a single string key, Motion, for motion-related entries.
 */
using Atomic.Extensions;

namespace Game.Engine
{
	public static class MotionAPI
	{
		public const string Motion = "Motion";
	}
}
