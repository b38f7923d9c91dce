/*
 * Provides string keys for a blockable-controller type and its block and unblock actions.
 */
namespace Game.Engine
{
    public static class BlockingAPI
    {
        public const string TypeControllerBlockable = "TypeControllerBlockable";
        public const string BlockAction = "BlockAction";
        public const string UnblockAction = "UnblockAction";
    }
}
