/*
 * Holds the single string key that identifies the character type.
 */
namespace Game.Engine
{
    public static class CharacterAPI
    {
        public const string TypeCharacter = "TypeCharacter";
    }

}
