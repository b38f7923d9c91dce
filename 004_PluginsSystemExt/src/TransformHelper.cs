using UnityEngine;

namespace Plugins.SystemExt
{
    public static class TransformHelper
    {
        /// <summary>
        /// Searches the whole hierarchy below root depth-first; null when no child has the name.
        /// </summary>
        public static Transform FindRecursive(this Transform root, string name)
        {
            for (var i = 0; i < root.childCount; i++)
            {
                var child = root.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }

                var found = child.FindRecursive(name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
