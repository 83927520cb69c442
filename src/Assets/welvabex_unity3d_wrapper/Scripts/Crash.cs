/*
 * Passes each exception that reaches Unity's log to LyCrash_native under category 4, split into an
 * error type and a message; other log types are ignored.
 */
using UnityEngine;

namespace welvabex
{
	// 崩溃上报：游戏日志中的异常交给原生库
	public class LyCrash
	{
		const int CATEGORY_CSHARP = 4;

		public static void init()
		{
			// Removing the handler first keeps init repeatable, so calling it twice still reports
			// each exception once.
			Application.logMessageReceived -= onLogMessageReceived;
			Application.logMessageReceived += onLogMessageReceived;
		}

		static void onLogMessageReceived(string condition, string stackTrace, LogType type)
		{
			if (type != LogType.Exception)
			{
				return;
			}
			condition = condition ?? string.Empty;
			// "ArgumentException: bad id" gives the type "ArgumentException" and the message "bad
			// id"; text with no ": " after its first character becomes the whole message, with
			// type "Exception".
			int pos = condition.IndexOf(": ");
			string errorType = pos > 0 ? condition.Substring(0, pos) : "Exception";
			string errorMsg = pos > 0 ? condition.Substring(pos + 2) : condition;
			LyCrash_native.Welvabex_LyCrash_reportException(CATEGORY_CSHARP, errorType, errorMsg, stackTrace);
		}
	}
}
