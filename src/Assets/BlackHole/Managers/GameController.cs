/*
 * Drives the game's state and spawns the black holes for each round. The On* handlers set
 * curGameState and Time.timeScale, and OnPauseGame is the only one that sets time to 0.
 * OnStartGame clears the round lists and asks SceneChangeManager to load the chosen scene, and the
 * load callback hands off to SceneLoader. SpawnPlayer then fills playerList with the player's hole
 * and, in Classic and Battle, one AI hole per remaining born point, and passes that list to the
 * mode's rank data. CheckSkinUnlock tests each locked skin's conditions against round and stored
 * values, then may offer the comment reward.
 */
using BlackHole.Global;
using BlackHole.Loader;
using BlackHole.Player;
using BlackHole.Tools;
using ZallaVexFramework.Base;
using ZallaVexFramework.Log;
using welvabex;
using PathologicalGames;
using QFramework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BlackHole.Managers
{
    public class GameController : Singleton<GameController>
    {
        private GameController()
        {           
        }

        public enum GameState
        {
            MainMenu,
            Start,
            Playing,
            Pause,
            Resume,
            PlayerDead,
            End,
            Exit
        }
        public enum EndGameType
        {
            Normal,     //普通的GameOver
            Win,        //目标达成
            Fail        //目标失败
        }


        public static bool Init = false;

        //获取游戏状态
        private GameState curGameState;
        public GameState CurGameState { get { return curGameState; } }

        //玩家预制
        private Transform playerTransform;
        //AI预制
        private Transform AITransform;
        //玩家列表
        private List<BlackHoleCtrl> playerList;
        //使用过的AI名字的索引
        private List<int> usedName;

        /// <summary>
        /// Both managers are cached in OnSingletonInit from the kernel, so spawning and unlock
        /// checks must run after the singleton has been initialised.
        /// </summary>
        private LocalDataMgr localDataMgr;
        private ServerDataMgr serverDataMgr;

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            localDataMgr = GarvedexGameKernel.Get<LocalDataMgr>();
            serverDataMgr = GarvedexGameKernel.Get<ServerDataMgr>();
        }

        /// <summary>
        /// 进入主菜单
        /// </summary>
        public void OnMainMenu()
        {
            // Setting timeScale to 1 undoes a pause left by OnPauseGame before the player's hole
            // goes back to the pool.
            Time.timeScale = 1;
            curGameState = GameState.MainMenu;
            DespawnPlayer();
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        public void OnStartGame(SceneType type)
        {
            Time.timeScale = 1;
            curGameState = GameState.Start;
            UIManager.Instance.CloseUIWindow<CoverNewView>();

            //清空上一局玩家数据
            if (playerList == null)
            {
                // The first start creates the lists. Later starts reuse and clear them, so no
                // BlackHoleCtrl or used AI name carries over from the previous round.
                playerList = new List<BlackHoleCtrl>();
            }
            else
            {
                playerList.Clear();
            }
            if (usedName == null)
            {
                usedName = new List<int>();
            }
            else
            {
                usedName.Clear();
            }
          
            //读取选择的场景
            SceneChangeManager.Instance.LoadLevel(type,()=>
            {
                SceneLoader.Instance.StartLoad(type);
            });
            // CurLoadSceneType is set right after the load is requested. The load callback runs
            // from a coroutine once the scene reports done, so the value is already in place for
            // SceneLoader and for LocalDataMgr.MaxHoleLevel.
            GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType = type;
        }

        /// <summary>
        /// 玩家开始时状态
        /// </summary>
        public void OnPlayGame()
        {
            Time.timeScale = 1;
            curGameState = GameState.Playing;
        }

        /// <summary>
        /// 暂停游戏
        /// </summary>
        public void OnPauseGame()
        {
            // Pausing is the only state that stops time; every other handler here puts timeScale
            // back to 1.
            Time.timeScale = 0;
            curGameState = GameState.Pause;
        }

        /// <summary>
        /// 游戏继续
        /// </summary>
        public void OnResumeGame()
        {
            Time.timeScale = 1;
            curGameState = GameState.Playing;
        }

        /// <summary>
        /// 玩家死亡
        /// </summary>
        public void OnPlayerDead()
        {
            Time.timeScale = 1;
            curGameState = GameState.PlayerDead;
        }

        /// <summary>
        /// 重新开始游戏
        /// </summary>
        public void OnRestartGame()
        {
            // Restart skips scene loading and goes straight to Playing. It zeroes the round score
            // and replaces both lists with new ones instead of clearing them as OnStartGame does.
            DataManager.Instance.TotalScore_SingleRound = 0;
            //清空玩家数据
            if (playerList != null)
            {
                playerList.Clear();
                playerList = null;
            }
            playerList = new List<BlackHoleCtrl>();
            if (usedName != null)
            {
                usedName.Clear();
                usedName = null;
            }
            usedName = new List<int>();
            Time.timeScale = 1;
            curGameState = GameState.Playing;
        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        public void OnGameEnd()
        {
            Time.timeScale = 1;
            curGameState = GameState.End;
        }

        /// <summary>
        /// 退出游戏
        /// </summary>
        public void OnGameExit()
        {
            //调用乐云SDK退出函数
            LyGames.openExitGame(delegate (bool isConfirmExit) { if (isConfirmExit) { Application.Quit(); } });
        }

        /// <summary>
        /// 玩家生成
        /// </summary>
        public void SpawnPlayer(SceneType type)
        {
            // Classic and Battle pass playerList to the rank data only after spawning.
            // ClassicPlayer replaces playerList with a new list, so an earlier assignment would
            // leave the rank data holding the old list. Single mode passes nothing, and other
            // SceneType values spawn nothing.
            switch (type)
            {
                case SceneType.Single:
                    SinglePlayer();
                    break;
                case SceneType.Classic:
                    ClassicPlayer();
                    BlackHole.Classic.ClassicRankData.SingleRoundPlayers = playerList;
                    break;
                case SceneType.Battle:
                    BattlePlayer();
                    BlackHole.Battle.BattleRankData.SingleRoundPlayers = playerList;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 玩家销毁
        /// </summary>
        public void DespawnPlayer()
        {
            // The PlayerHoleCtrl added at spawn is destroyed before the transform returns to the
            // BlackHoles pool, so the next spawn of that instance gets a fresh controller.
            if (this.playerTransform != null)
            {
                GameObject.Destroy(playerTransform.GetComponent<PlayerHoleCtrl>());
                PoolManager.Pools["BlackHoles"].Despawn(this.playerTransform);
            }
        }

        /// <summary>
        /// 生成玩家（主控）
        /// </summary>
        /// <param name="bornPlace"></param>
        private void SpawnMainPlayer(Vector3 bornPlace)
        {
            // The prefab name comes from the skin ServerDataMgr marks as current, so CurrentSkinID
            // must be a key in its SkinData.
            string name = serverDataMgr.SkinData[serverDataMgr.CurrentSkinID].FileName_BlackHole;
            playerTransform = PoolManager.Pools["BlackHoles"].Spawn(name);
            playerTransform.name = "Player";
            playerTransform.SetParent(null);
            playerTransform.position = bornPlace;
            // Controllers are added at runtime rather than kept on the pooled prefabs. The
            // player's controller and its HoleData are also stored in LocalDataMgr, and in
            // ClassicPlayer it enters playerList before any AI.
            PlayerHoleCtrl controller = playerTransform.gameObject.AddComponent<PlayerHoleCtrl>();
            controller.SetHoleName(GameRank.GetSelfInfo().user_name);
            GarvedexGameKernel.Get<LocalDataMgr>().myPlayerCtrl = controller;
            GarvedexGameKernel.Get<LocalDataMgr>().myPlayerData = controller.HoleData;
            playerList.Add(controller);
        }

        /// <summary>
        /// 生成玩家（AI）
        /// </summary>
        /// <param name="bornPlace"></param>
        private void SpawnAiPlayer(Vector3 bornPlace)
        {
            // Each AI takes a random skin from all SkinData values, locked or not. Random.Range
            // with ints excludes the upper bound, so the index runs from 0 to Count-1.
            Skins_BlackHole[] skins = new Skins_BlackHole[serverDataMgr.SkinData.Count];
            serverDataMgr.SkinData.Values.CopyTo(skins, 0);
            string name = skins[Random.Range(0, skins.Length)].FileName_BlackHole;
            // AITransform keeps only the most recent AI; earlier AI holes stay reachable through
            // playerList.
            AITransform = PoolManager.Pools["BlackHoles"].Spawn(name);
            AITransform.name = "Enemy_AI_" + name;
            AITransform.SetParent(null);
            AITransform.position = bornPlace;
            EnemyAIHoleCtrl controller = AITransform.gameObject.AddComponent<EnemyAIHoleCtrl>();
            controller.SetHoleName(GetRandomName());
            playerList.Add(controller);
        }

        /// <summary>
        /// 获取随机AI名字
        /// </summary>
        /// <returns></returns>
        private string GetRandomName()
        {
            // Draws name indices at random and calls itself again until it gets one not yet in
            // usedName, so within a round each AI name is distinct. OnStartGame and OnRestartGame
            // reset usedName.
            int index = Random.Range(0, localDataMgr.RandomName.Count);
            if (usedName.Contains(index)) { return GetRandomName(); }
            usedName.Add(index);
            return localDataMgr.RandomName[index];
        }

        /// <summary>
        /// 区分生成玩家的方法
        /// Single模式
        /// </summary>
        private void SinglePlayer()
        {
            // Single mode has one fixed spawn point and no AI holes.
            SpawnMainPlayer(new Vector3(20, 0, -25));
        }

        /// <summary>
        /// 经典模式
        /// </summary>
        private void ClassicPlayer()
        {
            // Every child of the scene object named BornPoint is a spawn point. One is picked at
            // random for the player and removed, and each remaining point gets an AI, so 8
            // children give 1 player and 7 AI holes.
            GameObject bornTF = GameObject.Find("BornPoint");
            int childNum = bornTF.transform.childCount;
            List<Transform> bornList = new List<Transform>(childNum);
            for (int i = 0; i < childNum; i++)
            {
                bornList.Add(bornTF.transform.GetChild(i));
            }
            int mainIndex = Random.Range(0, childNum);
            Transform mainTF = bornList[mainIndex];
            // playerList is replaced here rather than cleared, which is why SpawnPlayer hands it
            // to the rank data only afterwards.
            playerList = null;
            playerList = new List<BlackHoleCtrl>();
            SpawnMainPlayer(mainTF.position);
            bornList.RemoveAt(mainIndex);
            for (int i = 0; i < bornList.Count; i++)
            {
                SpawnAiPlayer(bornList[i].position);
            }
        }

        /// <summary>
        /// 大逃杀模式
        /// </summary>
        private void BattlePlayer()
        {
            // Battle uses the same born-point layout and AI fill as Classic; only the scene loaded
            // and the rank data that receives playerList differ.
            ClassicPlayer();
        }

        public void CheckSkinUnlock()
        {
            Dictionary<string, Skins_BlackHole> skins = serverDataMgr.SkinData;
            string[] keys = new string[skins.Keys.Count];
            skins.Keys.CopyTo(keys, 0);

            this.Log("====================CHECKING SKIN UNLOCK====================");
            for (int i = 0; i < keys.Length; i++)
            {
                // UnlockConds1 holds condition types and UnlockCondValues1 holds thresholds as
                // strings, read in pairs at the same index j. Any one satisfied condition unlocks
                // the skin.
                if (skins[keys[i]].IsUnlocked == 0)
                {
                    // The loop condition re-reads IsUnlocked on every pass, so it stops once the
                    // skin reports unlocked.
                    for (int j = 0; j < skins[keys[i]].UnlockConds1.Length && skins[keys[i]].IsUnlocked == 0; j++)
                    {
                        switch (skins[keys[i]].UnlockConds1[j])
                        {
                            // Types 1 and 5 compare ranks, where a rank of 0 is excluded and a
                            // lower rank passes. A best rank of 3 against a threshold of "5"
                            // unlocks the skin; a rank of 0 never does.
                            case 0:
                                break;
                            case 1: //Highest Rank Achieved
                                if (DataManager.Instance.HighestRank_SingleRound != 0 && DataManager.Instance.HighestRank_SingleRound <= skins[keys[i]].UnlockCondValues1[j].ToInt())
                                {
                                    // Each unlock is stored through ServerDataMgr, and then
                                    // SHOWSKINUNLOCK is sent with the skin's FileName_UI as the
                                    // notification body.
                                    serverDataMgr.SetSkinUnlockStatus(keys[i], true);
                                    GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWSKINUNLOCK", skins[keys[i]].FileName_UI);
                                    this.Log(skins[keys[i]].UIName + " unlocked!");
                                }
                                break;
                            case 2: //Eat Score
                                // Types 2 to 4 are at-least thresholds on the total user score,
                                // BattleTypeCount and this round's eat percent. The eat percent is
                                // parsed with ToFloat, so fractional thresholds work.
                                if (serverDataMgr.CurrentUserScore >= skins[keys[i]].UnlockCondValues1[j].ToInt())
                                {
                                    serverDataMgr.SetSkinUnlockStatus(keys[i], true);
                                    GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWSKINUNLOCK", skins[keys[i]].FileName_UI);
                                    this.Log(skins[keys[i]].UIName + " unlocked!");
                                }
                                break;
                            case 3: //Play Battle Mode Count
                                if (localDataMgr.BattleTypeCount >= skins[keys[i]].UnlockCondValues1[j].ToInt())
                                {
                                    serverDataMgr.SetSkinUnlockStatus(keys[i], true);
                                    GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWSKINUNLOCK", skins[keys[i]].FileName_UI);
                                    this.Log(skins[keys[i]].UIName + " unlocked!");
                                }
                                break;
                            case 4: //Single Streak Eat Percent
                                if (localDataMgr.RoundEatPercent >= skins[keys[i]].UnlockCondValues1[j].ToFloat())
                                {
                                    serverDataMgr.SetSkinUnlockStatus(keys[i], true);
                                    GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWSKINUNLOCK", skins[keys[i]].FileName_UI);
                                    this.Log(skins[keys[i]].UIName + " unlocked!");
                                }
                                break;
                            case 5: //Single Streak Rank Idx
                                if (localDataMgr.RoundRankIdx != 0 && localDataMgr.RoundRankIdx <= skins[keys[i]].UnlockCondValues1[j].ToInt())
                                {
                                    serverDataMgr.SetSkinUnlockStatus(keys[i], true);
                                    GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWSKINUNLOCK", skins[keys[i]].FileName_UI);
                                    this.Log(skins[keys[i]].UIName + " unlocked!");
                                }
                                break;
                        }
                    }
                }
                else
                {
                    this.Log(skins[keys[i]].UIName + " is already unlocked.");
                }
            }

            // Mock Comment Reward,Only Shows the FIRST unlockable skin
            for (int i = 0; i < keys.Length; i++)
            {
                // Runs after the condition checks, so a skin just unlocked above is skipped. At
                // most one comment prompt opens: for the first locked skin flagged
                // UnlockCond_StoreComment, in the order of the copied keys.
                if (skins[keys[i]].UnlockCond_StoreComment == 1)
                {
                    if (skins[keys[i]].IsUnlocked == 0)
                    {
                        OpenCommentUI(keys[i]);
                        break;
                    }
                    else
                    {
                        this.Log("Comment reward skin " + skins[keys[i]].UIName + " is already unlocked.");
                    }
                }
            }
        }

        private void OpenCommentUI(string unlockSkinID)
        {
            // The prompt opens only when LyGames.isComment() is true and the goods count for id
            // 8848, which ServerDataInit defaults to 0, is still 0.
            if (welvabex.LyGames.isComment() && GameRank.GetSelfGoods(8848) == 0)
            {
                this.Log(serverDataMgr.SkinData[unlockSkinID].UIName + "supports CommentUnlock. New User confirmed. CommentUI opened.");
                UIManager.Instance.OpenUIWindow<ShowNewComment>();
                ShowNewCommentMediator commentMediator = (ShowNewCommentMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator("ShowNewCommentMediator");
                // The first delegate handles the store button, and the skin is unlocked only
                // inside the openComment callback, which also closes the window and sends
                // SHOWSKINUNLOCK. The second delegate closes the window without unlocking.
                commentMediator.SetEvent(delegate ()
                {
                    this.Log("GoToStore btn selected.");
                    LyGames.openComment(delegate ()
                    {
                        serverDataMgr.SetSkinUnlockStatus(unlockSkinID, true);
                        UIManager.Instance.CloseUIWindow<ShowNewComment>();
                        GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWSKINUNLOCK", serverDataMgr.SkinData[unlockSkinID].FileName_UI);
                        this.Log("Comment succeeded. " + serverDataMgr.SkinData[unlockSkinID].UIName + " unlocked. CommentUI closed.");
                    });

                }, delegate ()
                {
                    UIManager.Instance.CloseUIWindow<ShowNewComment>();
                    this.Log("Deny btn selected. CommentUI closed.");
                });
            }
            else
            {
                this.Log("User is not a newbie. Won't Display CommentUI");
            }
        }
    }
}
