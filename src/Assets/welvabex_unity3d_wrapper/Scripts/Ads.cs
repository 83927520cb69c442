/*
 * Wraps the native ad layer in LyAds_native for Unity code. LyAds forwards ad position names to
 * the native side, and NativeAdData turns a native integer id into readable fields and event
 * reports. Callbacks handed to the native layer are wrapped, so the caller's delegate is queued
 * through LyThread.runOnAppMainThread. The full openAd overload keeps each wrapper in a static
 * list until it fires, at which point the wrapper removes itself. Native ads are loaded per
 * position with loadNativeAdData and then taken one at a time with fetchNativeAdData.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace welvabex
{
	// 一条广告数据
	internal class NativeAdData : INativeAdData
	{
		/// <summary>
		/// Native-side id that every getter and event call passes along to name this ad item.
		/// </summary>
		private int mNativeAdDataId;

		internal NativeAdData(int nativeAdDataId)
		{
			mNativeAdDataId = nativeAdDataId;
		}

		/// <summary>
		/// Reads one named field into a StringBuilder of capacity 256 and passes that capacity to
		/// the native call; the five getters below differ only in the key.
		/// </summary>
		private string getValue(string key)
		{
			StringBuilder result = new StringBuilder(256);
			LyAds_native.Welvabex_Ads_getNativeAdDataValue(mNativeAdDataId, key, result, 256);
			return result.ToString();
		}

		public string getTitle()
		{
			return getValue("title");
		}

		public string getDesc()
		{
			return getValue("desc");
		}

		public string getIconUrl()
		{
			return getValue("iconUrl");
		}

		public string getImgUrl()
		{
			return getValue("imgUrl");
		}

		public string getLogoUrl()
		{
			return getValue("logoUrl");
		}

		/// <summary>
		/// Exposure and click reports both send this item's id together with the same fixed string
		/// argument.
		/// </summary>
		public void onExposured()
		{
			LyAds_native.Welvabex_Ads_nativeAdDataOnExposured(mNativeAdDataId, "unity");
		}

		public void onClicked()
		{
			LyAds_native.Welvabex_Ads_nativeAdDataOnClicked(mNativeAdDataId, "unity");
		}
		
		public void destroy()
		{
			LyAds_native.Welvabex_Ads_destroyNativeAdData(mNativeAdDataId);
		}
	}
	
	public class LyAds
	{	
		public static void addAdReadyChangedCallback(string adPositionName, AdReadyChangedCallback callback)
		{	
			// The native layer receives a wrapper, not callback itself; each readiness change is
			// re-posted through LyThread.runOnAppMainThread with the same bool.
			LyAds_native.Welvabex_Ads_addAdReadyChangedCallback(adPositionName, delegate(bool isReady) {
				LyThread.runOnAppMainThread(()=>{
					callback(isReady);
				});
			});
		}

		public static void removeAdReadyChangedCallback(string adPositionName)
		{
			LyAds_native.Welvabex_Ads_removeAdReadyChangedCallback(adPositionName);
		}

		public static bool isAdReady(string adPositionName)
		{
			return LyAds_native.Welvabex_Ads_isAdReady(adPositionName);
		}

		public static bool isAdReady(string adPositionName, string type)
		{
			return LyAds_native.Welvabex_Ads_isAdReady2(adPositionName, type);
		}

		public static void switchOnAd()
		{
			LyAds_native.Welvabex_Ads_switchOnAd();
		}

		public static void switchOffAd()
		{
			LyAds_native.Welvabex_Ads_switchOffAd();
		}

		public static void openAd(string adPositionName)
		{	
			LyAds_native.Welvabex_Ads_openAd(adPositionName);
		}

		/// <summary>
		/// Hold the wrappers made by the four-argument openAd. Each entry removes itself the first
		/// time it fires, and every add and remove locks the list itself.
		/// </summary>
		static List<OpenAdResultCallback> s_openAdResultCallbacks = new List<OpenAdResultCallback>();
		static List<OnAdRewardCallback> s_onAdRewardCallbacks = new List<OnAdRewardCallback>();
		static List<OnAdCloseCallback> s_onAdCloseCallbacks = new List<OnAdCloseCallback>();

		/// <summary>
		/// The shorter overloads pass null for the callbacks they lack; a null callback gets no
		/// wrapper, and null reaches the native call.
		/// </summary>
		public static void openAd(string adPositionName, OpenAdResultCallback openResultCallback)
		{
			LyAds.openAd(adPositionName, openResultCallback, null, null);
		}

		public static void openAd(string adPositionName, OpenAdResultCallback openResultCallback, OnAdRewardCallback onAdRewardCallback)
		{
			LyAds.openAd(adPositionName, openResultCallback, onAdRewardCallback, null);
		}

		public static void openAd(string adPositionName, OpenAdResultCallback openResultCallback, OnAdRewardCallback onAdRewardCallback, OnAdCloseCallback onAdCloseCallback)
		{
			OpenAdResultCallback _openResultCallback = null;
			if(openResultCallback != null)
			{	
				// The wrapper queues the caller's callback and then removes itself. The lambda
				// reads _openResultCallback only when it runs, and by then the variable is
				// assigned. A second firing still queues the callback, because removing an entry
				// that is already gone does nothing.
				_openResultCallback = delegate(bool isSuccess) {
					LyThread.runOnAppMainThread(()=>{
						openResultCallback(isSuccess);
					});
					lock (s_openAdResultCallbacks) s_openAdResultCallbacks.Remove(_openResultCallback);
				};
				// Listed before the native openAd call, so the wrapper is already in the list even
				// if it fires during that call.
				lock (s_openAdResultCallbacks) s_openAdResultCallbacks.Add(_openResultCallback);
			}
			
			OnAdRewardCallback _onAdRewardCallback = null;
			if(onAdRewardCallback != null)
			{
				_onAdRewardCallback = delegate()
				{
					LyThread.runOnAppMainThread(()=>{
						onAdRewardCallback();
					});
					lock (s_onAdRewardCallbacks) s_onAdRewardCallbacks.Remove(_onAdRewardCallback);
				};
				lock (s_onAdRewardCallbacks) s_onAdRewardCallbacks.Add(_onAdRewardCallback);
			}

			OnAdCloseCallback _onAdCloseCallback = null;
			if(onAdCloseCallback != null)
			{
				_onAdCloseCallback = delegate() {
					LyThread.runOnAppMainThread(()=>{
						onAdCloseCallback();
					});
					lock (s_onAdCloseCallbacks) s_onAdCloseCallbacks.Remove(_onAdCloseCallback);
				};
				lock (s_onAdCloseCallbacks) s_onAdCloseCallbacks.Add(_onAdCloseCallback);
			}
			// Any of the three wrappers may be null here when the matching callback was not given.
			LyAds_native.Welvabex_Ads_openAd3(adPositionName, _openResultCallback, _onAdRewardCallback, _onAdCloseCallback);
		}

		public static void closeAd(string adPositionName)
		{
			LyAds_native.Welvabex_Ads_closeAd(adPositionName);
		}

		public static void closeAllBannerAd()
		{
			LyAds_native.Welvabex_Ads_closeAllBannerAd();
		}

		public static void loadNativeAdData(string adPositionName, int count = 1)
		{
			LyAds_native.Welvabex_Ads_loadNativeAdData(adPositionName, count);
		}

		/// <summary>
		/// A native id of -1 means nothing is available and yields null; any other id gets a new
		/// wrapper object on every call.
		/// </summary>
		public static INativeAdData fetchNativeAdData(string adPositionName)
		{
			int id = LyAds_native.Welvabex_Ads_fetchNativeAdData(adPositionName);
			if(id != -1)
			{
				return new NativeAdData(id);
			}
			return null;
		}

		public static string getAdPositionParam(string adPositionName, string valueName)
		{
			// Same buffer pattern as the ad fields, but with a capacity of 1024.
			StringBuilder result = new StringBuilder(1024);
			LyAds_native.Welvabex_Ads_getAdPositionParam(adPositionName, valueName, result, 1024);
			return result.ToString();
		}

		/// <summary>
		/// Example: a stored "12" returns 12; "12a", or a number beyond int range, makes int.Parse
		/// throw, and the bare catch falls through to defValue.
		/// </summary>
		public static int getAdPositionParamInt(string adPositionName, string valueName, int defValue = 0)
		{
			string result = LyAds.getAdPositionParam(adPositionName, valueName);
			try
			{
				return int.Parse(result);
			}
			catch
			{
			}
			return defValue;
		}

		public static int getVideoLimitOpenNum()
		{
			return LyAds_native.Welvabex_Ads_getVideoLimitOpenNum();
		}
	}
}
