/*
 * Starts a payment by id and reports its outcome: the native side returns the result as a LyParam
 * string, PayResponse parses it, and the user callback runs on the app main thread.
 */
namespace welvabex
{
	public struct PayResponse
	{
		public string payType;
		public int payId;
		public int payPrice;
		public string payCode;
		public string payDesc;
		public PayResult payResult;
		public string tradeId;
		public string reason;
		public string reasonCode;
		public string userdata;
		/// <summary>
		/// Missing fields come back as empty strings or 0, and payResult is the int cast straight
		/// to PayResult.
		/// </summary>
		internal PayResponse(string payResponseStr)
		{
			LyParam lyParam = new LyParam(payResponseStr);
			this.payType = lyParam.getString("payType");
			this.payId = lyParam.getInt("payId", 0);
			this.payPrice = lyParam.getInt("payPrice", 0);
			this.payCode = lyParam.getString("payCode");
			this.payDesc = lyParam.getString("payDesc");
			this.payResult = (PayResult)lyParam.getInt("payResult", 0);
			this.tradeId = lyParam.getString("tradeId");
			this.reason = lyParam.getString("reason");
			this.reasonCode = lyParam.getString("reasonCode");
			this.userdata = lyParam.getString("userdata");
		}
	}

	public class LyPay
	{
		public static PayOperator getPayOperator()
		{
			return (PayOperator)LyPay_Native.Welvabex_Pay_getPayOperator();
		}

		public static int getGiftId(string giftName)
		{
			return LyPay_Native.Welvabex_Pay_getGiftId(giftName);
		}

		public static void orderPay(int payId, OnPayFinishCallback onPayFinishCallback)
		{
            orderPay(payId, string.Empty, onPayFinishCallback);
        }

        public static void orderPay(int payId, string userdata, OnPayFinishCallback onPayFinishCallback)
		{
			// Parsing happens on whatever thread native code calls back on; only the user callback
			// is moved to the main thread.
			LyPay_Native.Welvabex_Pay_orderPay2(payId, userdata, new LyPay_Native.COnPayFinishCallback((string payResponseStr) => {
				PayResponse payResponse = new PayResponse(payResponseStr);
				LyThread.runOnAppMainThread(() =>
				{
					onPayFinishCallback(payResponse);
				});
			}));
		}
	}
}
