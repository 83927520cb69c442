/*
 * Gives the game one static entry point to the WelvaBexRank ranking and inventory calls, so
 * callers never pass the mode themselves. Every method forwards directly to the matching
 * WelvaBexRank method and always adds AppConst.mode_id. The leaderboard refresh and the three
 * leaderboard reads also add AppConst.rank_mode. No state is held here; results and callbacks come
 * straight from WelvaBexRank.
 */
using ICSharpCode.SharpZipLib.Zip;
using welvabex;
using System.Collections.Generic;
using UnityEngine;

namespace BlackHole.Global
{
    public class GameRank
    {
        /// <summary>
        /// Refreshes the leaderboard for the current mode_id and rank_mode pair. The callback
        /// receives a return code, and ServerDataInit treats only 0 as success.
        /// </summary>
        public static void UpdateRankInfo(WelvaBexRank.UpdateRankInfoCallback callback)
        {
            WelvaBexRank.updateRankInfo(AppConst.mode_id, AppConst.rank_mode, callback);
        }

        /// <summary>
        /// The score is sent as a string and keyed only by mode_id, while the leaderboard reads
        /// below are keyed by both mode_id and rank_mode.
        /// </summary>
        public static void SubmitRankScore(string score, WelvaBexRank.SubmitRankScoreCallback callback)
        {
            WelvaBexRank.submitRankScore(AppConst.mode_id, score, callback);
        }

        public static List<GameRankUserInfo> GetRankInfo()
        {
            return WelvaBexRank.getRankInfo(AppConst.mode_id, AppConst.rank_mode);
        }

        public static int GetSelfRankId()
        {
            return WelvaBexRank.getSelfRankId(AppConst.mode_id, AppConst.rank_mode);
        }

        public static string getSelfRankScore()
        {
            return WelvaBexRank.getSelfRankScore(AppConst.mode_id, AppConst.rank_mode);
        }

        /**
         * 设置默认的用户信息
         **/
        public static void SetDefaultUserInfo(GameUserInfo userInfo)
        {
            WelvaBexRank.setDefaultUserInfo(AppConst.mode_id, userInfo);
        }
        
        /**
         * 获取自己的信息
         **/
        public static GameUserInfo GetSelfInfo()
        {
            return WelvaBexRank.getSelfInfo(AppConst.mode_id);
        }

        /**
         * 上传用户信息
         **/
        public static void SubmitUserInfo(GameUserInfo userInfo, WelvaBexRank.SubmitUserInfoCallback callback)
        {
            WelvaBexRank.submitUserInfo(AppConst.mode_id, userInfo, callback);
        }

        /**
         * 设置默认的货币/道具数量
         **/
        public static void SetDefaultGoodsNum(int goodsId, int goodsNum)
        {
            // Sets the value a goods id falls back to for this mode_id. ServerDataInit calls it at
            // startup for every skin record, the current-skin record and the comment-reward id.
            WelvaBexRank.setDefaultGoodsNum(AppConst.mode_id, goodsId, goodsNum);
        }

        /**
         * 获取自己固定道具的数量
         * 道具需要在后台注册才可以使用
         **/
        public static int GetSelfGoods(int goodsId, int defNum = 0)
        {
            return WelvaBexRank.getSelfGoods(AppConst.mode_id, goodsId, defNum);
        }

        /**
         * 设置自己的货币/道具
         * 开发者一般应该为货币/道具设置一个ID，如2000钻石，设置为8001，将钻石添加下面的方法，传入8001为goodsId，2000为goodsNum
         **/
        public static void SetSelfGoods(int goodsId, int goodsNum)
        {
            WelvaBexRank.setSelfGoods(AppConst.mode_id, goodsId, goodsNum);
        }

        /**
         * 增加某种类型的货币/道具
         * 如，获得了10钻石，则需要将如下代码调用，传入8001为货币Id，10为货币的数量
         **/
        public static void AddSelfGoods(int goodsId, int goodsNum, int defNum = 0)
        {
            WelvaBexRank.addSelfGoods(AppConst.mode_id, goodsId, goodsNum, defNum);
        }

        /**
         * 使用道具/货币
         * 道具需要后台注册才可以使用
         * 本功能为辅助库存管理功能，开发者也可以自己用addSelfGoods降低相应道具/货币的数量
         **/
        public static bool UseSelfGoods(int goodsId, int goodsNum, int defNum = 0)
        {
            // defNum is forwarded as in GetSelfGoods and AddSelfGoods, and the boolean result from
            // WelvaBexRank.useSelfGoods is returned unchanged.
            return WelvaBexRank.useSelfGoods(AppConst.mode_id, goodsId, goodsNum, defNum);
        }
    }
}
