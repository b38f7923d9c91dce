/*
 * Names the kinds of interact objects, with None as the default.
 */
namespace Game.Engine
{
    public enum InteractObjectEnum
    {
        None,
        InteractPushWall,
        InteractPickupGround
    }
}
