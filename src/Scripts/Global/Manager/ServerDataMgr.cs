/*
 * Keeps skin unlock flags, the current skin and the player score in step with records held by
 * GameRank. Initialize must run first: it fetches LocalDataMgr from the kernel and refreshes every
 * skin's unlock flag in that manager's table. Later calls change GameRank and the cached table
 * together. The current skin is stored as a goods record under a fixed record ID, and the score is
 * read from and submitted to the rank service.
 */
using System.Collections.Generic;
using ZallaVexFramework.Base;
using welvabex;
using QFramework;

    public class ServerDataMgr : IInitializeable {
        LocalDataMgr m_LocalDataMgr;

        public Dictionary<string, Skins_BlackHole> SkinData { get; private set; }

        public void Initialize() {
            m_LocalDataMgr = GarvedexGameKernel.Get<LocalDataMgr>();
            SkinData = CheckSkinUnlockStatus();
        }

        /// <summary>
        /// Each skin ID key is parsed to an int and used as a GameRank goods ID, and the returned
        /// value becomes that skin's IsUnlocked. The method returns the same dictionary it got from
        /// LocalDataMgr.
        /// </summary>
        public Dictionary<string, Skins_BlackHole> CheckSkinUnlockStatus() {
            Dictionary<string, Skins_BlackHole> skinDataBase = m_LocalDataMgr.SkinData;
            string[] keyList = new string[skinDataBase.Keys.Count];
            skinDataBase.Keys.CopyTo(keyList, 0);

            for (int i = 0; i < keyList.Length; i++) {
                skinDataBase[keyList[i]].IsUnlocked = BlackHole.Global.GameRank.GetSelfGoods(keyList[i].ToInt());
            }
           
            return skinDataBase;
        }

        /// <summary>
        /// GameRank is written before the cached entry, so an unknown skinID still updates GameRank
        /// and then throws at the dictionary lookup.
        /// </summary>
        public void SetSkinUnlockStatus(string skinID, bool isUnlocked) {
            if (isUnlocked == true) {
                BlackHole.Global.GameRank.SetSelfGoods(skinID.ToInt(), 1);
                SkinData[skinID].IsUnlocked = 1;
            }
            else {
                BlackHole.Global.GameRank.SetSelfGoods(skinID.ToInt(), 0);
                SkinData[skinID].IsUnlocked = 0;
            }
        }

        public string CurrentSkinID {
            get {
                // Returns the stored goods value as text, which is the skin ID as a number.
                return BlackHole.Global.GameRank.GetSelfGoods(BlackHole.Global.AppConst.currentSkinRecordID.ToInt()).ToString();
            }
            set {
                BlackHole.Global.GameRank.SetSelfGoods(BlackHole.Global.AppConst.currentSkinRecordID.ToInt(), value.ToInt());
            }
        }

        public int CurrentUserScore {
            get {
                return BlackHole.Global.GameRank.getSelfRankScore().ToInt();
            }

            set {
                // Submits the score as a string and ignores the result code.
                BlackHole.Global.GameRank.SubmitRankScore(value.ToString(), delegate(int retCode) {
                    
                });
            }
        }

        public void UnInitialize() {
        }
    }
