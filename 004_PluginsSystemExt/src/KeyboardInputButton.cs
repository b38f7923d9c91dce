/*
 * Ties an InputButton to one keyboard key set in the inspector, reporting the frames it goes down
 * or up.
 */
using UnityEngine;

namespace Plugins.SystemExt
{
    public sealed class KeyboardInputButton : InputButton
    {
        [SerializeField] private KeyCode key;

        public override bool GetPressDown()
        {
            return Input.GetKeyDown(key);
        }

        public override bool GetPressUp()
        {
            return Input.GetKeyUp(key);
        }
    }
}
