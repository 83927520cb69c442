/*
 * Registers startup defaults with GameRank and then requests the leaderboard once. The defaults
 * are a guest user profile, a goods count for every skin record, the current-skin record and the
 * comment-reward id. The UpdateRankInfo call that follows only logs a failure.
 */
using ZallaVexFramework.Log;
using ZallaVexFramework.Singleton;
using QFramework;
using UnityEngine;
using welvabex;


namespace BlackHole.Global
{
    public class ServerDataInit : CSingleton<ServerDataInit>
    {
        public void InitServerData()
        {
            //========================RANK========================

            //设置默认的用户信息
            GameUserInfo user_info = new GameUserInfo()
            {
                user_name = "游客" + UnityEngine.Random.Range(1000, 9999),
                sex = 0,
                head_id = 0 + ""
            };
            // The guest name above ends in Random.Range(1000, 9999), which excludes 9999 for ints,
            // so the suffix runs from 1000 to 9998.
            GameRank.SetDefaultUserInfo(user_info);

            //解锁区域设置默认值
            foreach (var recordValue in ZallaVexFramework.Base.GarvedexGameKernel.Get<LocalDataMgr>().SkinData)
            {
                // Only the skin record whose ID equals AppConst.defaultSkinID starts with a count
                // of 1; every other record key starts at 0.
                if (recordValue.Value.ID == AppConst.defaultSkinID)
                {
                    GameRank.SetDefaultGoodsNum(recordValue.Key.ToInt(), 1);
                }
                else
                {
                    GameRank.SetDefaultGoodsNum(recordValue.Key.ToInt(), 0);
                }
            }
            //当前使用的皮肤
            GameRank.SetDefaultGoodsNum(AppConst.currentSkinRecordID.ToInt(), AppConst.defaultSkinID.ToInt());

            // MOCK COMMENT REWARD
            GameRank.SetDefaultGoodsNum(8848, 0);

            //首次获取服务器排行榜信息
            GameRank.UpdateRankInfo((int retcode) =>
            {
                if (retcode == 0)
                {
                }
                else
                {
                    this.Log("Network Error! Cannot init server data.");
                }
            });
        }
    }
}
