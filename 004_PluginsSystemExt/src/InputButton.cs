using UnityEngine;

namespace Plugins.SystemExt
{
    /// <summary>
    /// A source of button edges: each is true only on the frame the button was pressed or
    /// released.
    /// </summary>
    public abstract class InputButton : MonoBehaviour
    {
        public abstract bool GetPressDown();

        public abstract bool GetPressUp();
    }
}
