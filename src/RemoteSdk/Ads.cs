/*
 * Declares the native ad entry points in the library named by LyUtil.WELVABEX_LIB, each imported
 * with the C calling convention and looked up by its declared name. Ad positions are addressed by
 * a name string, and native ad data items by an int id, the type fetchNativeAdData returns. Calls
 * that return text fill a caller-allocated StringBuilder and take its size as the next argument.
 */
using System.Text;
using System.Runtime.InteropServices;

using UnityEngine;

namespace welvabex
{
#region 广告
	internal class LyAds_native
	{
		//广告
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_addAdReadyChangedCallback(string adPositionName, AdReadyChangedCallback callback);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_removeAdReadyChangedCallback(string adPositionName);
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        internal static extern bool Welvabex_Ads_isAdReady(string adPositionName);
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        internal static extern bool Welvabex_Ads_isAdReady2(string adPositionName, string type);
        /// <summary>
        /// switchOnAd and switchOffAd take no position name, so they are not scoped to a single
        /// position.
        /// </summary>
        [DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_switchOnAd();
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_switchOffAd();
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_openAd(string adPositionName);
		/// <summary>
		/// openAd2 and openAd3 add result, reward and close callbacks. A delegate passed here has
		/// to stay referenced by managed code for as long as the native side may call it, or the
		/// garbage collector can reclaim it.
		/// </summary>
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_openAd2(string adPositionName, OpenAdResultCallback openResultCallback, OnAdRewardCallback onAdRewardCallback);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_openAd3(string adPositionName, OpenAdResultCallback openResultCallback, OnAdRewardCallback onAdRewardCallback, OnAdCloseCallback onAdCloseCallback);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_closeAd(string adPositionName);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_closeAllBannerAd();
		/// <summary>
		/// The number of items actually loaded is not returned here; among these declarations only
		/// fetchNativeAdData hands back an id.
		/// </summary>
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_loadNativeAdData(string adPositionName, int count);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern int Welvabex_Ads_fetchNativeAdData(string adPositionName);
		/// <summary>
		/// The native side writes the value for key into paramBuffer, so paramBufferSize should
		/// match the builder's capacity for the write to stay within it.
		/// </summary>
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_getNativeAdDataValue(int nativeAdDataId, string key, StringBuilder paramBuffer, int paramBufferSize);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_nativeAdDataOnExposured(int nativeAdDataId, string from);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_nativeAdDataOnClicked(int nativeAdDataId, string from);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_destroyNativeAdData(int nativeAdDataId);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Ads_getAdPositionParam(string adPositionName, string valueName, StringBuilder param, int paramSize);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern int Welvabex_Ads_getVideoLimitOpenNum();
	}
#endregion
}
