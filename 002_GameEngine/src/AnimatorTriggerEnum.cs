/*
 * Lists animator trigger identifiers, with NoneTrigger as the zero default value.
 */
using Atomic.Objects;

namespace Game.Engine
{
	public enum AnimatorTriggerEnum
	{
		NoneTrigger,
		PickupTrigger,
		PushTrigger,
		FistsTrigger,
		ShootTrigger,
		MeleeAttackTrigger
	};
}
