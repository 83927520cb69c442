/*
 * Declares the native share entry points: three bool capability checks, one taking an int
 * platform, and quickShare, which calls back with an int result and a reason string.
 */
using System.Runtime.InteropServices;

namespace welvabex
{
	/// <summary>
	/// Native code calls this through a function pointer that is valid only while the passed
	/// delegate stays referenced.
	/// </summary>
	internal delegate void CShareResponseCallback(int result, string reason);

	internal class LyShare_native
	{
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern bool Welvabex_Share_isEnableShare();
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern bool Welvabex_Share_isSupportShare();
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern bool Welvabex_Share_isSupportShare2(int sharePlatform);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Share_quickShare(CShareResponseCallback callback);
	}
}
