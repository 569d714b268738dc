using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Burst.Game
{
    /// <summary>
    /// Holds the storage device the player chose through the Guide's device selector; Device is
    /// null until one is chosen.
    /// </summary>
    public class TStorageDeviceManager
    {
        private StorageDevice mDevice;
        /// <summary>
        /// Set while the selector is open, so repeated prompts do not open it twice.
        /// </summary>
        private bool mIsPrompting;

        public void PromptForDevice()
        {
            if (!mIsPrompting)
            {
                mIsPrompting = true;
                Guide.BeginShowStorageDeviceSelector(OnDeviceSelected, null);
            }
        }

        private void OnDeviceSelected(IAsyncResult result)
        {
            // A cancelled selector gives null, and the next prompt asks again.
            mDevice = Guide.EndShowStorageDeviceSelector(result);
            mIsPrompting = false;
        }

        public StorageDevice Device { get { return mDevice; } }
    }
}
