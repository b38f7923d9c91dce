/*
 * Holds the transform key, whose value equals its own name.
 */
namespace AtomicExt.Api
{
    public static class TransformAPI
    {
        public const string Transform = nameof(Transform);
    }
}
