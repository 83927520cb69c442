/*
 * Loads the game's JSON data tables once in Initialize and exposes them to the other managers
 * through the kernel, together with per-round values and the local player's hole. The battle count
 * and both sound volumes are kept in PlayerPrefs, so they persist between sessions. The volume
 * setters also push the new level to SoundManager.
 */
using UnityEngine;
using System.Collections.Generic;
using ZallaVexFramework.Base;
using BlackHole.Tools;
using System.Linq;
using BlackHole.Player;
using BlackHole.Managers;
using welvabex;

public class LocalDataMgr : IInitializeable
{
    public Dictionary<string, Skins_BlackHole> SkinData { get; private set; }
    public Dictionary<string, PlayerHole> PlayerData { get; private set; }
    public Dictionary<string, Props_CharacterState> CharacterData { get; private set; }
    public Dictionary<string, DynamicCar> CarData { get; private set; }
    public List<string> RandomName { get; private set; }

    public HoleData myPlayerData { get; set; }
    public BlackHoleCtrl myPlayerCtrl { get; set; }

    public SceneType CurLoadSceneType { get; set; }

    public float RoundEatPercent { get; set; }
    public int RoundRankIdx { get; set; }

    /// <summary>
    /// Stored as a plain int under the PlayerPrefs key BattleTypeCount and read back as 0 when that
    /// key is absent. GameController.CheckSkinUnlock compares it with unlock thresholds.
    /// </summary>
    public EntryptInt BattleTypeCount
    {
        get 
        {
            if (PlayerPrefs.HasKey("BattleTypeCount")) { return PlayerPrefs.GetInt("BattleTypeCount"); }
            return 0;
        }
        set
        {
            PlayerPrefs.SetInt("BattleTypeCount", value);
        }
    }

    /// <summary>
    /// Battle counts every PlayerData entry as a level and other modes count one fewer: with 10
    /// entries the cap is 10 in Battle and 9 elsewhere. The result depends on CurLoadSceneType,
    /// which GameController.OnStartGame sets.
    /// </summary>
    public int MaxHoleLevel
    {
        get
        {
            if (CurLoadSceneType == SceneType.Battle)
            {
                return this.PlayerData.Count;
            }
            return this.PlayerData.Count - 1;
        }
    }

    public void Initialize()
    {
        SkinData = JsonTools.LoadAllJsonData<Skins_BlackHole>();
        PlayerData = JsonTools.LoadAllJsonData<PlayerHole>();
        // Only the keys of the PlayerAutoNames table are kept. GameController picks AI names from
        // this list by index.
        RandomName = JsonTools.LoadAllJsonData<PlayerAutoNames>().Keys.ToList();
        CarData = JsonTools.LoadAllJsonData<DynamicCar>();
        CharacterData = JsonTools.LoadAllJsonData<Props_CharacterState>();
        InitializeSoundData();
    }

    private void InitializeSoundData()
    {
        // A stored volume is reapplied to SoundManager. When no key is stored, the setter writes
        // 1, which both saves and applies full volume.
        if (PlayerPrefs.HasKey("Setting_Music"))
        {
            SoundManager.Instance.AdjustMusicVolume(GlobalMusicVolume);
        }
        else
        {
            GlobalMusicVolume = 1;
        }

        if (PlayerPrefs.HasKey("Setting_Sfx"))
        {
            SoundManager.Instance.AdjustSfxVolume(GlobalSfxVolume);
        }
        else
        {
            GlobalSfxVolume = 1;
        }
    }

    private float globalMusicVolume;
    public float GlobalMusicVolume
    {
        get
        {
            // The getter re-reads PlayerPrefs every time, so the backing field only mirrors the
            // last read or write. PlayerPrefs.GetFloat returns 0 for an absent key.
            globalMusicVolume = PlayerPrefs.GetFloat("Setting_Music");
            return globalMusicVolume;
        }
        set
        {
            PlayerPrefs.SetFloat("Setting_Music", value);
            globalMusicVolume = value;
            SoundManager.Instance.AdjustMusicVolume(globalMusicVolume);
        }
    }

    private float globalSfxVolume;
    public float GlobalSfxVolume
    {
        get
        {
            globalSfxVolume = PlayerPrefs.GetFloat("Setting_Sfx");
            return globalSfxVolume;
        }
        set
        {
            PlayerPrefs.SetFloat("Setting_Sfx", value);
            globalSfxVolume = value;
            SoundManager.Instance.AdjustSfxVolume(globalSfxVolume);
        }
    }

    public void UnInitialize()
    {
       
    }
}
