using Microsoft.Xna.Framework;

namespace Oops.Xna.Framework.Viewpoint
{
    /// <summary>
    /// If you implement this interface to a class, this casn be sed to control the movement of a 3D camera at runtime
    /// </summary>
    public interface ICameraCallback
    {
        /// <summary>
        /// Called to modifide teh position and orientation of a 3D camera
        /// </summary>
        /// <param name="position"></param>
        /// <param name="orientation"></param>
        void GetTransform(ref Vector3 position, ref Matrix orientation);
    }
}
