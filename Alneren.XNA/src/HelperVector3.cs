using Microsoft.Xna.Framework;

namespace Alneren.XNA
{
    public static class HelperVector3
    {
        /// <summary>
        /// The unit vector pointing from one point to another.
        /// </summary>
        public static Vector3 Direction(Vector3 from, Vector3 to)
        {
            return Vector3.Normalize(to - from);
        }
    }
}
