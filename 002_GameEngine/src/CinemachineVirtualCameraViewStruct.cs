/*
 * Groups an AtomicObject with a CinemachineVirtualCameraViewDispatcher in one value.
 */
using Atomic.Objects;

namespace Game.Engine
{
	public struct CinemachineVirtualCameraViewStruct
	{
		public AtomicObject atomicObject;

		public CinemachineVirtualCameraViewDispatcher dispatcher;
	}
}
