/*
 * Declares native daily sign-in calls in the WELVABEX_LIB library, keyed by a mode_id string, with
 * dates handled as plain ints by both the sign queries and getIntervalDay.
 */
using System.Runtime.InteropServices;

namespace welvabex
{
	internal class WelvaBexSign_native
	{
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern int Welvabex_GameSign_getLastSignDate(string mode_id);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern int Welvabex_GameSign_getSignNum(string mode_id);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_GameSign_resetSignNum(string mode_id);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern int Welvabex_GameSign_getCurrentDate();
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern bool Welvabex_GameSign_isNeedSign(string mode_id);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern int Welvabex_GameSign_signSync(string mode_id);
		/// <summary>
		/// Unlike its neighbours, this entry point has no Welvabex_GameSign_ prefix, and since no
		/// EntryPoint is given, the native export must carry exactly this bare name.
		/// </summary>
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern int getLastAndCurrentIntervalSignDay(string mode_id);
		/// <summary>
		/// Takes two int dates, the same form that getLastSignDate and getCurrentDate return.
		/// </summary>
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern int Welvabex_GameSign_getIntervalDay(int date1, int date2);
	}
}
