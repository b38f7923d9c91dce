/*
 * Holds the rotate-direction key, whose value equals its own name.
 */
namespace AtomicExt.Api
{
    public static class RotateAPI
    {
        public const string RotateDirection = nameof(RotateDirection);
    }
}
