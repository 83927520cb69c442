/*
 * Declares the P/Invoke entry points that LyGames calls in the library named by
 * LyUtil.WELVABEX_LIB. Every entry uses the cdecl convention and CharSet.Auto, which lets the
 * runtime choose the string encoding for the platform.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace welvabex
{
	internal class LyGames_native
	{
		/// <summary>
		/// The delegate is marshalled as a function pointer that is valid only while the delegate
		/// is alive, which is why LyGames keeps its wrapper in a static field.
		/// </summary>
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Games_openExitGame(LyGames.ExitGameCallback callback);
		/// <summary>
		/// bool results use default marshalling, a 4-byte value where nonzero means true.
		/// </summary>
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern bool Welvabex_Games_isComment();
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Games_openComment(LyGames.CommentCallback callback);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern bool Welvabex_Games_openPromotApp();
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern bool Welvabex_Games_openWhShare();
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Games_showToast(string text);
		/// <summary>
		/// The StringBuilder is marshalled as a writable buffer; paramBufferSize carries its
		/// capacity, which is 1024 in each LyGames caller.
		/// </summary>
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Games_getPromotAppIconPath(StringBuilder paramBuffer, int paramBufferSize);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Games_getWhShareIconPath(StringBuilder paramBuffer, int paramBufferSize);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern bool Welvabex_Games_isBadWord(string text);
	}
}
