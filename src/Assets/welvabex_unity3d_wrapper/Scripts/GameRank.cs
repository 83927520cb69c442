/*
 * Wraps WelvaBexRank_native's rank, user-info and goods calls. User info crosses as a string that
 * LyParam builds and parses. Rank lists arrive as LyParam text whose rank_list array gives one
 * GameRankUserInfo per element, in order. The update and submit methods make the native call on
 * the caller's thread and pass only the callback, with its return code, to
 * LyThread.runOnAppMainThread. Getters that return text give native code a fixed-size
 * StringBuilder together with that size.
 */
using System.Collections.Generic;
using System.Text;

namespace welvabex
{
	// 用户信息
	public class GameUserInfo
	{
		public string user_name;
		public int sex;
		public string head_id;

		public GameUserInfo()
		{
		}

		/// <summary>
		/// Parses the text that getSelfInfo receives from native code, reading user_name, sex and
		/// head_id.
		/// </summary>
		internal GameUserInfo(string paramStr)
		{
			LyParam lyParam = new LyParam(paramStr);
			user_name = lyParam.getString("user_name");
			sex = lyParam.getInt("sex", 0);
			head_id = lyParam.getString("head_id");
		}

		/// <summary>
		/// Lower-case and internal, so it does not override ToString; it writes the same three keys
		/// the parsing constructor reads, and its text is what submitUserInfo and
		/// setDefaultUserInfo send.
		/// </summary>
		internal string toString()
		{
			LyParam lyParam = new LyParam();
			lyParam.setString("user_name", user_name);
			lyParam.setInt("sex", sex);
			lyParam.setString("head_id", head_id);
			return lyParam.toString();
		}
	}

	// 排行榜上的一条
	public class GameRankUserInfo
	{
		public int rank_id;
		public string score;
		public string user_name;
		public string head_id;

		public GameRankUserInfo()
		{
		}

		/// <summary>
		/// Built by getRankInfo from one element of the rank_list array.
		/// </summary>
		internal GameRankUserInfo(LyParam lyParam)
		{
			rank_id = lyParam.getInt("rank_id", -1);
			score = lyParam.getString("score");
			user_name = lyParam.getString("user_name");
			head_id = lyParam.getString("head_id");
		}
	}

	// 排行榜、用户信息与道具
	public class WelvaBexRank
	{
		public delegate void UpdateRankInfoCallback(int retcode);
		public delegate void SubmitRankScoreCallback(int retcode);
		public delegate void SubmitUserInfoCallback(int retcode);

		public static void updateRankInfo(string mode_id, string rank_mode, UpdateRankInfoCallback callback)
		{
			// The native call finishes before this method returns; only the callback is deferred
			// and receives the captured code, and a null callback skips the post.
			int retcode = WelvaBexRank_native.Welvabex_GameRank_updateRankInfoNetSync(mode_id, rank_mode);
			if (callback != null)
			{
				LyThread.runOnAppMainThread(() => { callback(retcode); });
			}
		}

		public static void submitRankScore(string mode_id, string score, SubmitRankScoreCallback callback)
		{
			int retcode = WelvaBexRank_native.Welvabex_GameRank_submitRankScoreSync(mode_id, score);
			if (callback != null)
			{
				LyThread.runOnAppMainThread(() => { callback(retcode); });
			}
		}

		public static void submitUserInfo(string mode_id, GameUserInfo userInfo, SubmitUserInfoCallback callback)
		{
			// userInfo must not be null, because its toString is called unconditionally.
			int retcode = WelvaBexRank_native.Welvabex_GameRank_submitUserInfoSync(mode_id, userInfo.toString());
			if (callback != null)
			{
				LyThread.runOnAppMainThread(() => { callback(retcode); });
			}
		}

		public static List<GameRankUserInfo> getRankInfo(string mode_id, string rank_mode)
		{
			// The capacity and the size argument are the same 16384, so native code is told
			// exactly how much room the buffer has.
			StringBuilder result = new StringBuilder(16384);
			WelvaBexRank_native.Welvabex_GameRank_getRankInfo(mode_id, rank_mode, result, 16384);
			List<GameRankUserInfo> list = new List<GameRankUserInfo>();
			foreach (LyParam item in new LyParam(result.ToString()).getArrayLyParam("rank_list"))
			{
				list.Add(new GameRankUserInfo(item));
			}
			return list;
		}

		public static int getSelfRankId(string mode_id, string rank_mode)
		{
			return WelvaBexRank_native.Welvabex_GameRank_getSelfRankId(mode_id, rank_mode);
		}

		public static string getSelfRankScore(string mode_id, string rank_mode)
		{
			// Same buffer pattern with room for 64 characters.
			StringBuilder result = new StringBuilder(64);
			WelvaBexRank_native.Welvabex_GameRank_getSelfRankScore(mode_id, rank_mode, result, 64);
			return result.ToString();
		}

		public static void setDefaultUserInfo(string mode_id, GameUserInfo userInfo)
		{
			WelvaBexRank_native.Welvabex_GameRank_setDefaultUserInfo(mode_id, userInfo.toString());
		}

		public static GameUserInfo getSelfInfo(string mode_id)
		{
			StringBuilder result = new StringBuilder(1024);
			WelvaBexRank_native.Welvabex_GameRank_getSelfInfo(mode_id, result, 1024);
			// Whatever text comes back is parsed, so an empty buffer still yields a GameUserInfo
			// rather than null.
			return new GameUserInfo(result.ToString());
		}

		/// <summary>
		/// The goods methods pass mode, goods id and counts straight to native code; defNum is
		/// forwarded unchanged and any result is the native one.
		/// </summary>
		public static void setDefaultGoodsNum(string mode_id, int goodsId, int goodsNum)
		{
			WelvaBexRank_native.Welvabex_GameRank_setDefaultGoodsNum(mode_id, goodsId, goodsNum);
		}

		public static int getSelfGoods(string mode_id, int goodsId, int defNum)
		{
			return WelvaBexRank_native.Welvabex_GameRank_getSelfGoods(mode_id, goodsId, defNum);
		}

		public static void setSelfGoods(string mode_id, int goodsId, int goodsNum)
		{
			WelvaBexRank_native.Welvabex_GameRank_setSelfGoods(mode_id, goodsId, goodsNum);
		}

		public static void addSelfGoods(string mode_id, int goodsId, int goodsNum, int defNum)
		{
			WelvaBexRank_native.Welvabex_GameRank_addSelfGoods(mode_id, goodsId, goodsNum, defNum);
		}

		public static bool useSelfGoods(string mode_id, int goodsId, int goodsNum, int defNum)
		{
			return WelvaBexRank_native.Welvabex_GameRank_useSelfGoods(mode_id, goodsId, goodsNum, defNum);
		}
	}
}
