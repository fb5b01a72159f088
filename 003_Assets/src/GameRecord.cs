/*
 * Keeps the counters for one run and routes lifetime totals to DataManager. InitOneGameData,
 * called from GameManager.StartGameData, resets speed level, trap level, fight count, reborn count
 * and kill arrays; PassOneFight and the trap and kill methods change them during play. The
 * lifetime properties read and write DataManager fields and save character data on each write, and
 * RecordOneGame, called from GameManager.EndGame, folds the run's score, holy and gem counts into
 * them.
 */
using UnityEngine;
using PathologicalGames;

public class GameRecord : MarsSingelton<GameRecord>
{
   
    /// <summary>
    /// Speed multiplier for this run, set by AddGameSpeed from oneSpeedLevel.
    /// </summary>
    private float gameSpeed;

    private float addGameSpeed;

    /// <summary>
    /// Starts at -1 so the first PassOneFight makes it 0.
    /// </summary>
    private int oneFightCount;


    private int oneHolyCount;

    private int oneGemCount;

    /// <summary>
    /// 地块等级
    /// </summary>
    private int oneTrapLevel;

    /// <summary>
    /// 速度等级
    /// </summary>
    private int oneSpeedLevel;

    /// <summary>
    /// Changed only through RebornCount, whose setter caps it at 9.
    /// </summary>
    private int oneRebornCount;

    /// <summary>
    /// Eighteen slots for enemy IDs 101 to 118, indexed by ID minus 101.
    /// </summary>
    private int[] oneKillEnemyCount;

    /// <summary>
    /// Three slots for boss IDs 201 to 203, indexed by ID minus 201.
    /// </summary>
    private int[] oneKillBossCount;

    private class EnemyRecord
    {
        public int ID;
        public int KillCount;
    }

    private EnemyRecord[] enemyRecords;


    private class BossRecord
    {
        public int ID;
        public int KillCount;
    }



    public GameRecord()
    {
    }

    /// <summary>
    /// 游戏历史最高分
    /// </summary>
    public  int BestScore
    {
        set
        {
            // Only a higher score is stored and saved; equal or lower values leave the record
            // unchanged.
            if (value > MarsSingelton<DataManager>.Instance.RoleBestScore)
            {
                MarsSingelton<DataManager>.Instance.RoleBestScore = value;
				MarsSingelton<DataManager>.Instance.SaveCharacterData();
            }
        }
        get
        {
            return MarsSingelton<DataManager>.Instance.RoleBestScore;
        }
    }

    /// <summary>
    /// 游戏历史总分
    /// </summary>
    public int TotalScore 
    {
        set 
        {
            // Each write saves at once, so a += first reads the DataManager value, adds, writes
            // and saves.
            MarsSingelton<DataManager>.Instance.RoleTotalScore = value;
			MarsSingelton<DataManager>.Instance.SaveCharacterData();
        }
        get 
        {
            return MarsSingelton<DataManager>.Instance.RoleTotalScore;
        }
    }

    /// <summary>
    /// 游戏历史总神石数目
    /// </summary>
    public int HolyCount
    {
        set
        {
            MarsSingelton<DataManager>.Instance.RoleHolyCount = value;
			MarsSingelton<DataManager>.Instance.SaveCharacterData();
        }
        get
        {
            return MarsSingelton<DataManager>.Instance.RoleHolyCount;
        }
    }

    /// <summary>
    /// 游戏历史总钻石数目
    /// </summary>
    public  int GemCount
    {
        set
        {
            // Negative totals are ignored, e.g. a result of -5 leaves the stored count unchanged
            // and unsaved.
            if (value >= 0)
            {
                MarsSingelton<DataManager>.Instance.RoleGemCount = value;
				MarsSingelton<DataManager>.Instance.SaveCharacterData();
            }
        }
        get
        {
            return MarsSingelton<DataManager>.Instance.RoleGemCount;
        }
    }

    /// <summary>
    /// 游戏历史总战斗次数
    /// </summary>
    public int TotalCount
    {
        set 
        {
            MarsSingelton<DataManager>.Instance.RoleFightCount = value;
			MarsSingelton<DataManager>.Instance.SaveCharacterData();
        }
        get 
        {
            return MarsSingelton<DataManager>.Instance.RoleFightCount;
        }
    }

    /// <summary>
    /// 初始化本局游戏内容
    /// </summary>
    public void		InitOneGameData()
    {
        // Speed returns to 1.0 and both levels to 0, so AddGameSpeed climbs from the first step
        // again.
        gameSpeed = 1.0f;
        oneFightCount = -1;
        addGameSpeed = 0.2f;
        oneKillEnemyCount = new int[18];
        oneKillBossCount = new int[3];
        oneTrapLevel = 0;
        oneSpeedLevel = 0;
        oneRebornCount = 0;


        for (int i = 0; i < 18; i++)
        {
            oneKillEnemyCount[i] = 0;
        }

        for (int i = 0; i < 3; i++)
        {
            oneKillBossCount[i] = 0;
        }
    }

    /// <summary>
    /// 本局游戏已战斗进场
    /// </summary>
    public int FightCount 
    {
        get 
        { 
            return oneFightCount;
        }
    }

    /// <summary>
    /// 本局游戏内状态速度
    /// </summary>
    public float GameSpeed
    {
        get
        {
            return gameSpeed;
        }
    }

    /// <summary>
    /// 本局游戏内陷阱等级
    /// </summary>
    public int TrapLevel
    {
        get
        {
            return oneTrapLevel;
        }
    }

    /// <summary>
    /// 速度等级+1，并按等级设置GameSpeed
    /// </summary>
    private void AddGameSpeed()
    {
        // The level rises before the lookup and stops at 7: the first call gives level 1 and speed
        // 1.1, the third level 3 and 1.15, and the seventh and later hold 1.2.
        if (oneSpeedLevel < 7) 
        {
            oneSpeedLevel++;
        }
        switch (oneSpeedLevel)
        {
            case 0:
                gameSpeed = 1.0f;
                break;
            case 1:
                gameSpeed = 1.1f;
                break;
            case 2:
                gameSpeed = 1.15f;
                break;
            case 3:
                gameSpeed = 1.15f;
                break;
            case 4:
                gameSpeed = 1.16f;
                break;
            case 5:
                gameSpeed = 1.17f;
                break;
            case 6:
                gameSpeed = 1.18f;
                break;
            case 7:
                gameSpeed = 1.2f;
                break;
            default:
                gameSpeed = 1.0f;
                break;
        }
        
    }

    /// <summary>
    /// 复活次数
    /// </summary>
    public int RebornCount 
    {
        get { return oneRebornCount; }
        set 
        { 
            // Values above 9 are ignored, so the count stays at 9 once reached.
            if (value <=9
                )
            {
                oneRebornCount = value;
            }
        }
    }
    /// <summary>
    /// TrapLevel每次+1
    /// </summary>
    public void AddTrapLevel() 
    {
        // Trap level is capped at 7 here.
        if (oneTrapLevel < 7)
        {
            oneTrapLevel++;
        }
    }

    /// <summary>
    /// TrapLevel每次--
    /// </summary>
    public void ReverseTrapLevel() 
    {
        if (oneTrapLevel > 0)
        {
            oneTrapLevel--;
        }
    }
    
    /// <summary>
    /// TrapLevel置零
    /// </summary>
    public void ResetTrapLevel() 
    {
        oneTrapLevel = 0;
    }

    /// <summary>
    /// 战斗成功，此值增加1
    /// 战斗增加了OneFightCount
    /// TapLevel增加1
    /// GameSpeed增加
    /// </summary>
    public void PassOneFight()
    {
        oneFightCount++;
        // Passing a fight raises the trap level only up to 6, while AddTrapLevel can take it to 7;
        // the speed level rises on every call until its own cap.
        if (oneTrapLevel < 6)
        {
            oneTrapLevel++;
        }
        AddGameSpeed();
    }

    public void ReverceOneFight() {
        // Stops at 0 and never returns to the starting -1.
        if (oneFightCount > 0) {
            oneFightCount--;
        }
    }

    /// <summary>
    /// 战斗次数置零
    /// </summary>
    public void ResetFightCount() 
    {
        oneFightCount = 0;
    }

    /// <summary>
    /// 杀死敌人
    /// </summary>
    /// <param name="enemyID"></param>
    public void KillOneEnemy(int enemyID)
    {
        // Kills count only when the current level equals the role's highest level; e.g. enemy 105
        // increments slot 4 here and in DataManager, and the achievement check gets the raw ID.
        if(MarsSingelton<GameManager>.Instance.globalData.GameLevel == MarsSingelton<DataManager>.Instance.GetRoleMaxLevel())
        {
            oneKillEnemyCount[enemyID - 101]++;
            MarsSingelton<DataManager>.Instance.KillOneEnemy(enemyID - 101);
            MarsSingelton<GameManager>.Instance.gameAchievement.CampareAchievementByTargetID(enemyID);
        }
    }

    /// <summary>
    /// 杀死Boss
    /// </summary>
    /// <param name="bossID"></param>
    public void KillOneBoss(int bossID)
    {
        if (MarsSingelton<GameManager>.Instance.globalData.GameLevel == MarsSingelton<DataManager>.Instance.GetRoleMaxLevel())
        {
            // Boss 202 goes to slot 1; the same highest-level condition applies.
            oneKillBossCount[bossID - 201]++;
            MarsSingelton<DataManager>.Instance.KillOneBoss(bossID - 201);
            MarsSingelton<GameManager>.Instance.gameAchievement.CampareAchievementByTargetID(bossID);
        }
    }

    /// <summary>
    /// 结束游戏记录
    /// </summary>
    public void RecordOneGame()
    {
        // 记录游戏分数信息
        if (!MarsSingelton<GameInfo>.Instance.IsEndLess)
        {
            // In normal mode the BestScore setter keeps the higher of the stored and current
            // score; endless mode writes the rank score to DataManager instead.
            BestScore = MarsSingelton<GameInfo>.Instance.GetCurrentScore();
            
        }
        else
        {
            MarsSingelton<DataManager>.Instance.BestRankScore = MarsSingelton<GameInfo>.Instance.GetCurrentScore();
           
        }

        if (!MarsSingelton<GameInfo>.Instance.IsEndLess)
        {
            // Only normal runs add to the total score; holy and gem counts are added in both
            // modes, each add saving through its setter.
            TotalScore += MarsSingelton<GameInfo>.Instance.GetCurrentScore();
        }
        HolyCount += MarsSingelton<GameInfo>.Instance.GetCurrentHoly();
        GemCount += MarsSingelton<GameInfo>.Instance.GetCurrentGem();
        // A final save after all totals are updated.
        MarsSingelton<DataManager>.Instance.SaveCharacterData();
    }

    /// <summary>
    /// 记录完成任务
    /// </summary>
    public void RecordTasks()
    {

    }

    /// <summary>
    /// 记录分数
    /// </summary>
    public void RecordBestScore()
    {
        // Endless runs never touch the normal best score.
        if (MarsSingelton<GameInfo>.Instance.IsEndLess ) 
        {
            return;
        }
        BestScore = MarsSingelton<GameInfo>.Instance.GetCurrentScore();
        MarsSingelton<DataManager>.Instance.SaveCharacterData();
    }
}
