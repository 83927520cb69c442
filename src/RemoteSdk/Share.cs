/*
 * Queries whether sharing is enabled or supported and starts a quick share, wrapping the user
 * callback so the result reaches it on the app main thread.
 */
using System.Collections.Generic;

namespace welvabex
{
	public class LyShare
	{
		/// <summary>
		/// Keeps each native callback referenced until it fires, so the garbage collector cannot
		/// reclaim a delegate the native side still holds.
		/// </summary>
		static List<CShareResponseCallback> s_cShareResponseCallbacks = new List<CShareResponseCallback>();

		public static bool isEnableShare()
		{
			return LyShare_native.Welvabex_Share_isEnableShare();
		}

		public static bool isSupportShare()
		{
			return LyShare_native.Welvabex_Share_isSupportShare();
		}

		public static bool isSupportShare(SharePlatform sharePlatform)
		{
			return LyShare_native.Welvabex_Share_isSupportShare2((int)sharePlatform);
		}

		public static void quickShare(ShareResponseCallback shareResponseCallback)
		{
			CShareResponseCallback cShareResponseCallback = null;
			if (shareResponseCallback != null)
			{
				cShareResponseCallback = new CShareResponseCallback((int result, string reason) => {
					LyThread.runOnAppMainThread(() =>
					{
						ShareResponse shareResponse = new ShareResponse();
						shareResponse.shareResult = (ShareResult)result;
						shareResponse.reason = reason;
						shareResponseCallback(shareResponse);
                    });
					// Removed after the result is queued for the main thread; with a null user
					// callback, null goes to native and nothing is tracked.
					lock (s_cShareResponseCallbacks) s_cShareResponseCallbacks.Remove(cShareResponseCallback);
				});
				lock (s_cShareResponseCallbacks) s_cShareResponseCallbacks.Add(cShareResponseCallback);
			}
			LyShare_native.Welvabex_Share_quickShare(cShareResponseCallback);
		}
	}
}
