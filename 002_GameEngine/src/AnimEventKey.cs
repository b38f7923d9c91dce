/*
 * Enumerates animation event keys; its single member marks the shoot event.
 */
using Atomic.Objects;

namespace Game.Engine
{
	public enum AnimEventKey
	{
		OnShoot
	}
}
