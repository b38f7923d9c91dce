/*
 * String keys for jump entries, each equal to its own name through nameof.
 */
namespace AtomicExt.Api
{
    public static class JumpAPI
    {
        public const string JumpAction = nameof(JumpAction);
        public const string JumpHeightMultiplyExpression = nameof(JumpHeightMultiplyExpression);
        public const string JumpHeightSumExpression = nameof(JumpHeightSumExpression);
    }
}
