/*
 * Defines string constants naming the active-interact type and its tag.
 */
using Atomic.Objects;

namespace Game.Engine
{
	public static class ActiveInteractAPI
	{
		public const string TypeActiveInteract = "TypeActiveInteract";

		public const string ActiveInteractTag = "ActiveInteractTag";
	}
}
