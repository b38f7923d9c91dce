/*
 * String keys for movement entries, each equal to its own name through nameof. They cover
 * direction, velocity state, speed value, flags for movable, can-move and moving state, a move
 * condition, and separate multiply and sum speed expressions.
 */
namespace AtomicExt.Api
{
    public static class MoveAPI
    {
        public const string MoveDirection = nameof(MoveDirection);
        public const string MoveVelocityState = nameof(MoveVelocityState);
        public const string SpeedMultiplyExpression = nameof(SpeedMultiplyExpression);
        public const string SpeedSumExpression = nameof(SpeedSumExpression);
        public const string IsMovable = nameof(IsMovable);
        public const string MoveSpeed = nameof(MoveSpeed);
        public const string CanMove = nameof(CanMove);
        public const string IsMoving = nameof(IsMoving);
        public const string MoveCondition = nameof(MoveCondition);
        
    }
}
