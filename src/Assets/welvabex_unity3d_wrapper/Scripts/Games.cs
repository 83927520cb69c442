/*
 * Wraps LyGames_native's general game services. openExitGame and openComment wrap the caller's
 * callback in a delegate that posts it to the main thread through LyThread, keep that wrapper in a
 * static field and hand it to native code. The icon-path getters read into a 1024-character
 * StringBuilder and pass that size along.
 */
using System.Text;

namespace welvabex
{
	// 游戏通用服务：退出框、评论、推广、分享录像、提示、敏感词
	public class LyGames
	{
		public delegate void ExitGameCallback(bool isConfirmExit);
		public delegate void CommentCallback();

		/// <summary>
		/// These fields keep the delegates handed to native code reachable, so the garbage
		/// collector does not reclaim them while native code can still call back; each open
		/// replaces the previous one.
		/// </summary>
		static ExitGameCallback s_exitGameCallback;
		static CommentCallback s_commentCallback;

		public static void openExitGame(ExitGameCallback callback)
		{
			s_exitGameCallback = delegate(bool isConfirmExit) {
				LyThread.runOnAppMainThread(() => {
					// The null check sits inside the posted action, so a null callback is accepted
					// and the native call still happens.
					if (callback != null)
					{
						callback(isConfirmExit);
					}
				});
			};
			LyGames_native.Welvabex_Games_openExitGame(s_exitGameCallback);
		}

		public static bool isComment()
		{
			return LyGames_native.Welvabex_Games_isComment();
		}

		public static void openComment(CommentCallback callback)
		{
			s_commentCallback = delegate() {
				LyThread.runOnAppMainThread(() => {
					if (callback != null)
					{
						callback();
					}
				});
			};
			LyGames_native.Welvabex_Games_openComment(s_commentCallback);
		}

		public static bool openPromotApp()
		{
			return LyGames_native.Welvabex_Games_openPromotApp();
		}

		public static bool openWhShare()
		{
			return LyGames_native.Welvabex_Games_openWhShare();
		}

		public static void showToast(string text)
		{
			LyGames_native.Welvabex_Games_showToast(text);
		}

		public static string getPromotAppIconPath()
		{
			StringBuilder result = new StringBuilder(1024);
			LyGames_native.Welvabex_Games_getPromotAppIconPath(result, 1024);
			return result.ToString();
		}

		public static string getWhShareIconPath()
		{
			StringBuilder result = new StringBuilder(1024);
			LyGames_native.Welvabex_Games_getWhShareIconPath(result, 1024);
			return result.ToString();
		}

		public static bool isBadWord(string text)
		{
			return LyGames_native.Welvabex_Games_isBadWord(text);
		}
	}
}
