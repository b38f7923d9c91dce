// Stand-in for the Unity engine: PhysicMaterial, a named surface material (names are what the scripts compare).
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public PhysicMaterial(string name)
        {
            this.name = name;
        }
    }
}
