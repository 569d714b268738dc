// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GamerServices.Guide.
using System;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>
	/// The Guide. The game is unpaid: IsTrialMode answers SimulateTrialMode, which starts true. The marketplace
	/// changes nothing; the storage device selector completes at once with the device.
	/// </summary>
	public static class Guide
	{
		private static bool sSimulateTrialMode = true;
		private static readonly StorageDevice sStorageDevice = new StorageDevice();

		public static bool IsTrialMode
		{
			get { return sSimulateTrialMode; }
		}

		public static bool SimulateTrialMode
		{
			get { return sSimulateTrialMode; }
			set { sSimulateTrialMode = value; }
		}

		public static void ShowMarketplace(PlayerIndex player)
		{
		}

		public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
		{
			SelectorResult result = new SelectorResult(state);
			if (callback != null)
			{
				callback(result);
			}
			return result;
		}

		public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
		{
			return sStorageDevice;
		}

		/// <summary>
		/// A selector call that has already completed.
		/// </summary>
		private sealed class SelectorResult : IAsyncResult
		{
			private object mAsyncState;
			private ManualResetEvent mWaitHandle;

			public SelectorResult(object asyncState)
			{
				mAsyncState = asyncState;
			}

			public object AsyncState
			{
				get { return mAsyncState; }
			}

			public WaitHandle AsyncWaitHandle
			{
				get
				{
					if (mWaitHandle == null)
					{
						mWaitHandle = new ManualResetEvent(true);
					}
					return mWaitHandle;
				}
			}

			public bool CompletedSynchronously
			{
				get { return true; }
			}

			public bool IsCompleted
			{
				get { return true; }
			}
		}
	}
}
