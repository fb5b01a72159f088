/*
 * Loads encrypted XML configuration tables and per-slot save records, builds one operator object
 * per table, and exposes their values to the rest of the game through a single instance.
 * InitAllData stores the save slot and starts a chain of coroutines. LoadSettings reads every
 * table and the slot's achievement record, then waits one frame. InitDataBySettings then recreates
 * the operators, feeds each its table, and invokes OnInitEnd after another frame. The members that
 * follow mostly forward to those operators, so their values only reflect the loaded data once
 * OnInitEnd has fired; role changes persist through SaveCharacterData and achievement state
 * through SaveAchievementStateDataList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets._Scripts.GameBase.Data;

/// <summary>
/// Gets its single instance from MarsSingelton, the same base this class uses to reach GameManager
/// as MarsSingelton&lt;GameManager&gt;.Instance.
/// </summary>
public class DataManager : MarsSingelton<DataManager>
{
    public delegate void OnInitEndDelegate();
    /// <summary>
    /// Invoked at the end of InitDataBySettings, one frame after the operators are filled; the call
    /// is null-checked, so having no subscriber is allowed.
    /// </summary>
    public OnInitEndDelegate OnInitEnd;

    public delegate void RoleDataDelegate();
    /// <summary>
    /// Invoked by UpdateCharacterData just before the role record is saved.
    /// </summary>
    public RoleDataDelegate OnUpdateRoleData;

    /// <summary>
    /// One parser serves every disk operation here: reading the encrypted tables and records,
    /// deleting a record, and rewriting the achievement state file.
    /// </summary>
    public XMLParser xmlParser = new XMLParser();

    //GamePlayment data
    List<DataModel> enemySetting;
    /// <summary>
    /// Raw table rows, filled by LoadSettings and handed to the matching operator in
    /// InitDataBySettings; these fields keep their references after the operators are built.
    /// </summary>
    List<DataModel> bossSetting;
    List<DataModel> bulletSetting;
    List<DataModel> gunSetting;
    List<DataModel> petSetting;
    List<DataModel> headSetting;
    List<DataModel> taskSetting;
    List<DataModel> taskTableSetting;
    List<DataModel> achievementSetting;
    List<DataModel> mapsetSetting;
    List<DataModel> fightLevelSetting;
    List<DataModel> cardSetting;
    List<DataModel> taskRecord;
    List<DataModel> rankSetting;
    List<DataModel> roleRecord;
    /// <summary>
    /// When this is null, InitDataBySettings builds temporary achievement state instead of reading
    /// the record.
    /// </summary>
    List<DataModel> achievementStateRecord;
    //operator
    DataBoss dataBoss = new DataBoss();
    /// <summary>
    /// Each operator starts as an empty instance so the forwarding members have an object before
    /// init; InitDataBySettings replaces every one of them with a fresh object.
    /// </summary>
    DataEnemy dataEnemy = new DataEnemy();
    DataGun dataGun = new DataGun();
    DataPet dataPet = new DataPet();
    DataHead dataHead = new DataHead();
    DataMapSet dataMapSet = new DataMapSet();
    DataFightLevel dataFightLevel = new DataFightLevel();
    DataCard dataCard = new DataCard();
    DataAchievement dataAchievement = new DataAchievement();
    DataRank dataRank = new DataRank();

    /// <summary>
    /// Holds the player's save state; almost the whole RoleData region reads and writes through it.
    /// </summary>
    DataCharacter dataRole = new DataCharacter();
    DataAchievementState dataAchievementState = new DataAchievementState();


    bool isInit = false;//is init all data

    //save data
    int selectedDataIndex = 0; //the index of selected data
    string roledataPath;
    /// <summary>
    /// Full path of the slot's achievement record, set in LoadSettings and reused later by
    /// SaveAchievementStateDataList.
    /// </summary>
    string achievementStateDataPath;

    /// <summary>
    /// Returns at once, and the loading finishes over later frames with OnInitEnd as the signal.
    /// _dataIndex must be a valid index into XMLPath.ACHIEVEMENT_RECORDS and XMLPath.ROLE_RECORDS,
    /// or LoadSettings fails when it indexes them.
    /// </summary>
    public void InitAllData(int _dataIndex)
    {
        selectedDataIndex = _dataIndex;
        StartCoroutine( LoadSettings() );

    }

    /// <summary>
    /// All tables are read synchronously within the first frame; the yield comes only after that,
    /// before the second stage starts.
    /// </summary>
    IEnumerator LoadSettings()
    { 

        // Each table is read from a Resources path and decrypted by the parser into a list of
        // DataModel rows.
        enemySetting = xmlParser.LoadXMLEncryptFromResources("Configs/EnemyHealthSetting_encrypt");
        bossSetting = xmlParser.LoadXMLEncryptFromResources("Configs/BossHealthSetting_encrypt");
        bulletSetting = xmlParser.LoadXMLEncryptFromResources("Configs/BulletSetting_encrypt");
        petSetting = xmlParser.LoadXMLEncryptFromResources("Configs/PetSetting_encrypt");
        headSetting = xmlParser.LoadXMLEncryptFromResources("Configs/HeadSetting_encrypt");
        taskSetting = xmlParser.LoadXMLEncryptFromResources("Configs/TaskSetting_encrypt");
        taskTableSetting = xmlParser.LoadXMLEncryptFromResources("Configs/TaskInfoSetting_encrypt");
        gunSetting = xmlParser.LoadXMLEncryptFromResources("Configs/GunSetting_encrypt");
        mapsetSetting = xmlParser.LoadXMLEncryptFromResources("Configs/MapSetting_encrypt");
        fightLevelSetting = xmlParser.LoadXMLEncryptFromResources("Configs/FightLevelSetting_encrypt");
        cardSetting = xmlParser.LoadXMLEncryptFromResources("Configs/CardSetting_encrypt");
        achievementSetting = xmlParser.LoadXMLEncryptFromResources("Configs/AchievementSetting_encrypt");
        rankSetting = xmlParser.LoadXMLEncryptFromResources("Configs/RankSetting_encrypt");


        // Record paths join Contant.RecordPath with the slot's entry; for example, slot 1 reads
        // the ACHIEVEMENT_RECORDS[1] file under that folder.
        achievementStateDataPath = Contant.RecordPath + "/" + XMLPath.ACHIEVEMENT_RECORDS[selectedDataIndex];
        achievementStateRecord = xmlParser.LoadXMLEncrypt(achievementStateDataPath);

        roledataPath = Contant.RecordPath + "/" + XMLPath.ROLE_RECORDS[selectedDataIndex];

		roledataPath = XMLPath.ROLE_RECORDS[selectedDataIndex];

		// Yields one frame between loading the tables and building the operators.
		yield return null;

        // StartCoroutine runs InitDataBySettings at once up to its own first yield, so the
        // operators are built within this same step.
        StartCoroutine( InitDataBySettings());

    }

    /// <summary>
    /// Rebuilds every operator from the loaded tables, so calling InitAllData again with another
    /// slot replaces all previously loaded data.
    /// </summary>
    IEnumerator InitDataBySettings()
    {
        // The operators are nulled here and reassigned below before any yield, so other code never
        // sees them null between frames.
        ReleaseAllData();

        dataEnemy = new DataEnemy();
        dataBoss = new DataBoss();
        dataPet = new DataPet();
        dataHead = new DataHead();
        dataGun = new DataGun();
        dataMapSet = new DataMapSet();
        dataFightLevel = new DataFightLevel();
        dataCard = new DataCard();
        dataAchievement = new DataAchievement();
        dataAchievementState = new DataAchievementState();
        dataRole = new DataCharacter();
        dataRank = new DataRank();

        // Role data is initialized from the slot's ROLE_RECORDS entry itself, not from one of the
        // tables loaded in LoadSettings.
        dataRole.InitRole(XMLPath.ROLE_RECORDS[selectedDataIndex]);

        dataEnemy.InitEnemyInfo(enemySetting);
        dataBoss.InitBossInfo(bossSetting);
        dataPet.InitPetInfo(petSetting);
        dataHead.InitHeadInfo(headSetting);
        dataGun.InitGunInfo(gunSetting);

        dataMapSet.InitMapSetInfo(mapsetSetting);
        dataFightLevel.InitFightLevelInfo(fightLevelSetting);
        dataCard.InitCardInfo(cardSetting);
        dataAchievement.InitAchievementInfo(achievementSetting);
        dataRank.InitRankInfo(rankSetting);

        //init achievement
        if (achievementStateRecord != null)
        {
            dataAchievementState.InitAchievementStateData(achievementStateRecord);
        }
        else
        {
            // The fallback state comes from dataAchievement.achievementList. For that reason the
            // achievement table must be initialized above, before this branch runs.
            dataAchievementState.InitTempAchievementState(dataAchievement.achievementList);
        }

        yield return null;//wait a frame

        // From here on, subscribers can rely on the getters returning the loaded data.
        if (OnInitEnd != null) OnInitEnd();

    }

    void ReleaseAllData()
    { 
        dataEnemy = null;
        dataBoss = null;
        dataPet = null;
        dataHead = null;
        dataGun = null;

        dataMapSet = null;
        dataFightLevel = null;
        dataCard = null;
        dataAchievement = null;
        dataAchievementState = null;

        dataRole = null;

        // Requests a full, blocking collection right after the old operator references are
        // dropped.
        System.GC.Collect();
    }

    #region Record Data

    //delete record data of the index equels
    public void DeleteData(int selectedDeleteIndex)
    {
        //achievement state data path
        string deleteAchievementRecord = Contant.RecordPath + "/" + XMLPath.ACHIEVEMENT_RECORDS[selectedDeleteIndex];
        // Only files for selectedDeleteIndex are removed; the data already loaded for the current
        // slot is left untouched. The achievement path follows the same scheme as LoadSettings,
        // while the role file path comes from GameManager's gameSettings.GetFullPath.
        xmlParser.DeleteXML(deleteAchievementRecord);
        //DataCharacter role data path
        string deleteRoleData = MarsSingelton<GameManager>.Instance.gameSettings.GetFullPath(XMLPath.ROLE_RECORDS[selectedDeleteIndex]);
        // The role file is deleted only when it is present at the resolved path.
        if (System.IO.File.Exists(deleteRoleData))
        {
            System.IO.File.Delete(deleteRoleData);
        }
    }

    public void UpdateCharacterData()
    {
        // Listeners run before the save, so any role changes they make through this class are
        // included in the written record.
        if (OnUpdateRoleData != null)
            OnUpdateRoleData();
        SaveCharacterData();
    }

    public void SaveCharacterData()
    {
        // Saves only the role record; achievement state is persisted separately by
        // SaveAchievementStateDataList.
        dataRole.Save();
    }
 
    public void SaveAchievementStateDataList()
    {
        // Writes the serialized state list, with the "taskstate" argument, to
        // achievementStateDataPath. That path is set only after LoadSettings has run.
        xmlParser.UpdateXMLFormDataList(achievementStateDataPath, dataAchievementState.ParseToDataList(), "taskstate");
    }

    #endregion record data

    #region Enemy and Boss data

    public int GetEnemyHealth(int enemyID, int fightCount)
    {
        int health = 0;
        // The health value depends on both the enemy and fightCount; the whole lookup happens
        // inside DataEnemy.
        health = dataEnemy.GetEnemyHealth(enemyID, fightCount);
        return health;
    }
    public int GetEnemyHolyCount(int enemyID)
    {
        return dataEnemy.GetEnemyHolyCount(enemyID);
    }

    public int GetBosshealth(int bossIndex, int fightCount)
    {
        int health = 0;
        // Same pattern as enemies: DataBoss resolves health from the boss index and fightCount.
        health = dataBoss.GetBossHealth( bossIndex,  fightCount);
        return health;
    }

    public int GetBossHolyCount(int bossIndex)
    {
        return dataBoss.GetBossHolyCount(bossIndex);
    }

    public int GetBossGemCount(int bossIndex)
    {
        return dataBoss.GetBossGemCount(bossIndex);
    }
    #endregion

    #region GunData

    public int GetGunCount()
    {
        // Counts the configured guns in the gun table; RoleGunCount reads the role record instead.
        return dataGun.gunInfoList.Count;
    }

    public int GetGunDemage(int gunIndex, int gunLevel)
    {
        return dataGun.GetGunDemage(gunIndex, gunLevel);
    }

    public int GetGunSecondDemage(int gunIndex, int gunLevel)
    {
        return dataGun.GetGunSecondDemage(gunIndex, gunLevel);
    }

    public int GetGunSecondCount(int gunIndex)
    {
        return dataGun.GetGunSecondCount(gunIndex);
    }
       
    public int GetGunHolyCost(int gunIndex, int gunLevel)
    {
        return dataGun.GetGunHolyCost(gunIndex, gunLevel);
    }

    public int GetGunGemCost(int gunIndex, int gunLevel)
    {
        return dataGun.GetGunGemCost(gunIndex, gunLevel);
    }

    /// <summary>
    /// Lease cost is returned as a GoodsArgs value rather than a single amount.
    /// </summary>
    public EventArgsDefine.GoodsArgs GetGunLeaseCost(int gunIndex)
    {
        return dataGun.GetGunLeaseCost(gunIndex);
    }

    public EventArgsDefine.GoodsArgs GetPetLeaseCost(int petIndex)
    {
        // Grouped with the gun data, but this reads DataPet.
        return dataPet.GetPetLeaseCost(petIndex);
    }

    public int GetGunRarity(int gunIndex)
    {
        return dataGun.GetRarity(gunIndex);
    }

    #endregion GunData

    #region RoleData

    public void BuyGift()
    {
        dataRole.BuyGift();
    }

    public bool HasBoughtGift
    {
        get
        {
          return  dataRole.HasBoughtGift();
        }
    }

    public int GetHolyCount()
    {
        return dataRole.GetHolyCount();
    }


    /// <summary>
    /// The setter only changes in-memory role data, and nothing is written until SaveCharacterData
    /// runs, as it does at the end of InitOnePackage.
    /// </summary>
    public int RoleHolyCount
    {
        get
        {
            return dataRole.GetHolyCount();
        }
        set
        {
            dataRole.SetHolyCount(value);
        }
    }


    public int GetGemCount()
    {
        return dataRole.GetGemCount();
    }

    public int RoleGemCount
    {
        get
        {
            return dataRole.GetGemCount();
        }   
        set
        {
            dataRole.SetGemCount(value);
        }
    }

    public int GetCurrentGunIndex()
    {
        return dataRole.GetCurrentGunIndex();
    }

    /// <summary>
    /// Unlike the currency properties, setting the current gun saves the role record immediately.
    /// </summary>
    public int RoleCurrentGunIndex
    {
        get
        {
            return dataRole.GetCurrentGunIndex();
        }
        set
        {
            dataRole.SetCurrentGunIndex(value);
            SaveCharacterData();
        }
    }

    public int GetCurrentHeadIndex()
    {
        return dataRole.GetCurrentHeadIndex();
    }

    /// <summary>
    /// Setting the head also saves immediately, like RoleCurrentGunIndex.
    /// </summary>
    public int RoleCurrentHeadIndex
    {
        get
        {
            return dataRole.GetCurrentHeadIndex();
        }
        set
        {
            dataRole.SetCurrentHeadIndex(value);
            SaveCharacterData();
        }
    }

    public int GetRoleGunLevel(int gunIndex)
    {
        return dataRole.GetGunLevel(gunIndex);
    }

    public bool GetRoleGunIsLeased(int _index)
    {
        return dataRole.GetGunIsLeased(_index);
    }

    public void SetRoleGunIsLeased(int _index, bool _istrue,int _adddays=0)
    {
        dataRole.SetGunIsLeased(_index, _istrue,_adddays);
    }

    public int GetRoleGunLeaseDays(int gundIndex)
    {
        // For a gun that is not leased, this returns 0 without asking dataRole for the lease days.
        if(!dataRole.GetGunIsLeased(gundIndex))
        {
            return 0;
        }
        else
        return dataRole.GetGunLeaseDays(gundIndex);
    }

    public void SetGunLevel(int gunIndex, int _targetLevel)
    {
        dataRole.SetGunLevel(gunIndex, _targetLevel);
    }

    public void UpgradeGunLevel(int gunIndex)
    {
        // Caps the level at 5: level 4 becomes 5, and level 5 stays 5. No save happens here.
        if (dataRole.GetGunLevel(gunIndex) <5) 
            dataRole.SetGunLevel(gunIndex, GetRoleGunLevel(gunIndex) + 1);
    }

    public bool IsHaveHead(int headIndex)
    {
        return dataRole.IsHaveHead(headIndex);
    }

    public void AchiveHead(int headIndex)
    {
        dataRole.AchiveHead(headIndex);
    }

    public int RolePetCount
    {
        get
        {
            return dataRole.GetRolePetCount();
        }
    }

    public int RoleGunCount
    {
        get
        {
            return dataRole.GetGunCount();
        }
    }

    public int RoleHeadCount
    {
        get
        {
            return dataRole.GetHeadCount();
        }
    }

    public int RoleFightCount
    {
        get
        { 
            return dataRole.GetFightCount();
        }
        set
        {
            dataRole.SetFightCount(value);
        }
    }

    public int GuideStep
    {
        get
        {
            return dataRole.GetCurrentGuideStep();
        }
        set
        {
            dataRole.SetCurrentGuideStep(value);
        }
    }

    public int GetRoleSelectPetIndex()
    {
        return dataRole.GetCurrentPetIndex();
    }

    /// <summary>
    /// Also saves immediately after changing the selected pet.
    /// </summary>
    public void SetRolePetIndex(int _index)
    {
        dataRole.SetCurrentPetIndx(_index);
        SaveCharacterData();
    }

    public int GetRolePetLevel(int petIndex)
    {
        return dataRole.GetPetLevel(petIndex);
    }

    public int GetRolePetLeaseDays(int _index)
    {
        // Same rule as guns: a pet that is not leased reports 0 days.
        if (!dataRole.GetPetIsLeased(_index))
        {
            return 0;
        }
        return dataRole.GetPetLeaseDays(_index);
    }

    public bool GetRolePetIsLeased(int _index)
    {
        return dataRole.GetPetIsLeased(_index);
    }

    public void SetRolePetIsLeased(int _index, bool _istrue, int _adddays = 0)
    {
        dataRole.SetPetIsLeased(_index, _istrue,_adddays);
    }

    public void SetPetLevel(int petIndex, int _targetLevel)
    {
        dataRole.SetPetLevel(petIndex, _targetLevel);
    }

    public void UpgradePetLevel(int petIdex)
    {
        // Same cap of 5 as guns, reading the level twice through different paths that both go to
        // dataRole.GetPetLevel.
        if (dataRole.GetPetLevel(petIdex) < 5 )
            dataRole.SetPetLevel(petIdex, GetRolePetLevel(petIdex) + 1);
    }

    /// <summary>
    /// Best and total scores are stored per game level. The key is GameManager's
    /// globalData.GameLevel at the moment of access, so the same property reads a different slot
    /// when that level changes.
    /// </summary>
    public int RoleBestScore
    {
        get
        {
            return dataRole.GetBestScore(MarsSingelton<GameManager>.Instance.globalData.GameLevel);
        }
        set
        {
            dataRole.SetBestScore(MarsSingelton<GameManager>.Instance.globalData.GameLevel, value);
        }
    }

    public int RoleTotalScore
    {
        get
        {
            return dataRole.GetTotalScore(MarsSingelton<GameManager>.Instance.globalData.GameLevel);
        }
        set
        {
            dataRole.SetTotalScore(MarsSingelton<GameManager>.Instance.globalData.GameLevel, value);
        }
    }

    public int GetKilledEnemyCount(int _enemyIndex)
    {
        return dataRole.GetKilledEnemyCount(_enemyIndex);
    }

    public void KillOneEnemy(int _enemyIndex)
    {
        dataRole.KillOneEnemy(_enemyIndex);
    }

    public void KillEnemy(int _enemyIndex , int _count)
    {
        dataRole.KillEnemy( _enemyIndex,  _count);
    }

    public int GetKilledBossCount(int _bossIndex)
    {
        return dataRole.GetKilledBossCount(_bossIndex);
    }

    public void KillOneBoss(int _bossIndex)
    {
        dataRole.KillOneBoss(_bossIndex);
    }

    public void KillBoss(int _bossIndex, int _count)
    {
        dataRole.KillBoss(_bossIndex, _count);
    }

    public int GetRoleMaxLevel()
    {
        return dataRole.GetCurrentLevel();
    }

    public void UpgradeRolelevel()
    {
        dataRole.UpgradeLevel();
    }

    /// <summary>
    /// The guide flags pass straight through to dataRole without saving; they persist on the next
    /// SaveCharacterData.
    /// </summary>
    public bool HasGuideCard
    {
        get
        {
            return dataRole.HasGuideCard;
        }
        set
        {
            dataRole.HasGuideCard = value;
        }
    }

    public bool HasGuideTask
    {
        get
        {
            return dataRole.HasGuideTask;
        }
        set
        {
            dataRole.HasGuideTask = value;
        }
    }

    public bool HasGuideParkour
    {
        get
        {
            return dataRole.HasGuideParkour;
        }
        set
        {
            dataRole.HasGuideParkour = value;
        }
    }

    public bool HasGuideFight
    {
        get
        {
           return dataRole.HasGuideFight;
        }
        set
        {
            dataRole.HasGuideFight = value;
        }
    }

    public bool HasGuideStore
    {
        get
        {
            return dataRole.HasGuideStore;
        }
        set
        {
            dataRole.HasGuideStore = value;
        }
    }

    public bool HasGuideReborn
    {
        get
        {
            return dataRole.HasGuideReborn;
        }
        set
        {
            dataRole.HasGuideReborn = value;
        }
    }

    public void CheckIsLease()
    {
        dataRole.CheckLease();
    }

    /// <summary>
    /// Read-only; no setter goes through this class.
    /// </summary>
    public bool HasTipBag
    {
        get
        {
            return dataRole.GetHasTipBag();
        }
    
    }

    #endregion

    #region PetData
    public int GetPetCount()
    {
        return dataPet.GetPetCount();
    }

    public int GetPetHolyCost(int petID, int petLevel)
    {
        return dataPet.GetPetHolyCost(petID, petLevel);
    }

    public int GetPetGemCost(int petID, int petLevel)
    {
        return dataPet.GetPetGemCost(petID, petLevel);
    }

    public int GetPetCD(int petID, int petLevel)
    {
       return dataPet.GetPetCD(petID, petLevel);
    }

    public int GetPetDuration(int petID, int petLevel)
    {
        return dataPet.GetPetDuration(petID, petLevel);
    }

    public int GetPetRarity(int petID)
    {
        return dataPet.GetPetRarity(petID);
    }
    #endregion

    #region HeadData
    public int GetHeadCount()
    {
        return dataHead.GetHeadCount();
    }
     
    public int GetHeadHolyCost(int headID)
    {
        return dataHead.GetHeadHolyCost(headID);
    }
     
    public int GetHeadGemCost(int headID)
    {
        return dataHead.GetHeadGemCost(headID);
    }

    public int GetHeadAddPoint(int headID)
    {
        return dataHead.GetAddPoint(headID);
    }

    public int GetHeadRarity(int headID)
    {
        return dataHead.GetHeadRarity(headID);
    }
    #endregion

    #region AchievementData
    public List<int> GetAchievementIDList()
    {
       return dataAchievement.GetAchievementIDList();
    }

    public List<int> GetLevelAchievementIDList(int _level)
    {
        List<int> idList = new List<int>();
        idList = dataAchievement.GetLevelAchievementIDList(_level);
        return idList;
    }


    public int GetAchievementAwardType(int _achievementID)
    {
        int awardType = 0;
        awardType = dataAchievement.GetAwardTypeByAchievementID(_achievementID);
        return awardType;
    }

    public int GetAchievementAwardCount(int _achievementID)
    {
        int count = 0;
        count = dataAchievement.GetAwardCount(_achievementID);
        return count;
    }

    public int GetTargetIDByAchievementID(int _achievementID)
    {
        return dataAchievement.GetTargetID(_achievementID);
    }

    public int GetTargetCountByAchievementID(int _achievementID)
    {
        return dataAchievement.GetTargetCount(_achievementID);
    }

    #endregion

    #region AchievementStateData
    /// <summary>
    /// State changes stay in memory until SaveAchievementStateDataList writes them out.
    /// </summary>
    public void SetAchievementState(int _achievementID, int _state)
    {
        dataAchievementState.SetAchievementState(_achievementID, _state);
    }

    public int GetAchievementState(int _achievementID)
    {
        return dataAchievementState.GetAchievementState(_achievementID);
    }

    #endregion


    #region MapData

    public List<int> GetMapList(int _level)
    {
        return dataMapSet.GetMapList(_level);
    }
    #endregion

    #region MapSetData
    public List<int> GetEndMapList(int _level)
    {
        return dataMapSet.GetEndMapList(_level);
    }

    public int GetMapTimes(int _level)
    {
        return dataMapSet.GetMapTimes(_level);
    }

    public int GetMapSetCount()
    {
        return dataMapSet.GetMapSetCount();
    }
    #endregion

    #region FightLevelData
    public int GetOneFightEnemyID(int levelIndex)
    {
        int enemyID = 0;
        enemyID = dataFightLevel.GetOneEnemyID(levelIndex);
        return enemyID;
    }
    #endregion

    #region CardData
    /// <summary>
    /// Opens a package through DataCard, then applies the first three drawn cards to the role
    /// record, and saves the role record once at the end.
    /// </summary>
    public void InitOnePackage(int packageType)
    {
        dataCard.InitOnePackage(packageType);
        // Exactly three cards are applied, so GetCardTypes and GetCardInfos must each return at
        // least three entries.
        for (int i = 0; i < 3; i++)
        {
            // Both arrays are fetched again from dataCard on every iteration, and entry i of one
            // pairs with entry i of the other.
            int targetIndex = GetCardInfos()[i];
            // Card types outside 0 to 4 match no case and grant nothing.
            switch (GetCardTypes()[i])
            {
                case 0:
                    // Compound assignment goes through the property getter and setter, so an info
                    // value of 50 adds 50 holy.
                    RoleHolyCount += targetIndex;
                    break;
                case 1:
                    RoleGemCount += targetIndex;
                    break;
                case 2:
                    // The info minus 1101 gives the head index; for example, 1103 gives head 2. A
                    // head that is already owned is left as it is.
                    if (!IsHaveHead(targetIndex - 1101))
                        AchiveHead(targetIndex - 1101);
                    break;
                case 3:
                    // The info minus 1001 gives the pet index; for example, 1003 upgrades pet 2,
                    // subject to the level-5 cap.
                    UpgradePetLevel(targetIndex - 1001);
                    break;
                case 4:
                    // Gun cards use the info unchanged as the gun index.
                    UpgradeGunLevel(targetIndex);
                    break;
            }
        }

        // This single save persists both the currency changes and the upgrades from all three
        // cards.
        SaveCharacterData();
    }

    public int[] GetCardTypes()
    {
        int[] targetList = null;
        targetList = dataCard.GetCardTypes();
        return targetList;
    }

    public int[] GetCardInfos()
    {
        int[] targetList = null;
        targetList = dataCard.GetCardInfos();
        return targetList;
    }

    public int[] GetCardColor()
    {
        int[] targetList = null;
        targetList = dataCard.GetCardColor();
        return targetList;
    }

    public int GetPackageHolyCount(int packageType)
    {
        int count = 0;
        count = dataCard.GetHolyCount(packageType);
        return count;
    }

    public int GetPackageGemCount(int packageType)
    {
        int count = 0;
        count = dataCard.GetGemCount(packageType);
        return count;
    }
    #endregion CardData


    #region rank data

    public int[] GetRankIDListFromRecord()
    {
        // Reads the rank ID array from the role record through its GetRandIDList method.
        return dataRole.GetRandIDList();
    }

    public List<RankData> GetRankList()
    {
        return dataRank.GetUserList();
    }

    public int BestRankScore
    {
        get
        {
            return dataRole.GetRankScore();
        }
        set
        {
            // Changes the stored rank score in memory only, with no save.
            dataRole.SetRankScore(value);
        }
    }

    public int GetMyRankSort()
    {
        // Returns 11 when no entry has ID 101, otherwise its 1-based position; for example, list
        // index 3 gives rank 4.
        int sort = 11;
        List<RankData> _dataList = GetRankList();
        for (int i = 0; i < _dataList.Count; i++)
        {
            if (_dataList[i].ID == 101)
            {
                // The loop does not break, so if several entries match, the last one decides the
                // result.
                sort = i+1;
            }
        }
        CDebug.Log.Message("my rank is " + sort);
        return sort;
    }

    public bool IsGetRankAward(int _index)
    {
        return dataRole.IsGetRankAward(_index);
    }

    public void GetRankAward(int _index)
    {
        // Returns nothing; it only forwards _index to dataRole.GetRankAward.
        dataRole.GetRankAward(_index);
    }

    #endregion rank data

}
