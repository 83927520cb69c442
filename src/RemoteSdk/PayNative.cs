/*
 * Declares the native payment entry points: int lookups for the operator and a gift id, and
 * orderPay2, which reports back through a callback carrying the whole response as one string.
 */
using System.Runtime.InteropServices;

namespace welvabex
{
	internal class LyPay_Native
	{
		/// <summary>
		/// Native code calls this through a function pointer that is valid only while the delegate
		/// passed in stays referenced.
		/// </summary>
		internal delegate void COnPayFinishCallback(string payResponseStr);

		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern int Welvabex_Pay_getPayOperator();
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern int Welvabex_Pay_getGiftId(string giftName);
		[DllImport(LyUtil.WELVABEX_LIB, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
		internal static extern void Welvabex_Pay_orderPay2(int payId, string userdata, COnPayFinishCallback onPayFinishCallback);
	}
}
