/*
 * Tracks the achievements chosen for one level and moves each one through the states that
 * DataManager stores. SelectLevelAchievement loads the list and must run first, because every
 * other method searches only that list. ListenAchievementState and CampareAchievementByTargetID
 * check a target's count against its goal. When the goal is met, they mark the achievement AWARD,
 * save, record to GameRecord and show it in the UI. FinishAchievement then marks it UNAWARD. Once
 * every selected achievement is UNAWARD, it upgrades the role level.
 */
using System.Collections.Generic;

public class GameAchievement
{
    List<int> selectedAchievementList = new List<int>();
    public GameAchievement() { }
    public void SelectLevelAchievement(int _level)
    {
        selectedAchievementList.Clear();
        // The old list is dropped. From here on, the selected IDs are whatever DataManager returns
        // for this level.
        selectedAchievementList = MarsSingelton<DataManager>.Instance.GetLevelAchievementIDList(_level);
    }
    public void CompleteAchievement(int _achievementID)
    {
        MarsSingelton<DataManager>.Instance.SetAchievementState(_achievementID, ACHIEVEMENT_STATE.AWARD);
        MarsSingelton<DataManager>.Instance.SaveAchievementStateDataList();
        // Completing a GET_SCORE achievement records one game; any other target records a best
        // score instead.
        if (MarsSingelton<DataManager>.Instance.GetTargetIDByAchievementID(_achievementID) != (int)ACHIEVEMENT_TARGET.GET_SCORE)
        {
            MarsSingelton<GameRecord>.Instance.RecordBestScore();
        }
        else
        {
            MarsSingelton<GameRecord>.Instance.RecordOneGame();
        }
    }
    public bool FinishAchievement(int _achievementID)
    {
        MarsSingelton<DataManager>.Instance.SetAchievementState(_achievementID, ACHIEVEMENT_STATE.UNAWARD);
        MarsSingelton<DataManager>.Instance.SaveAchievementStateDataList();
        // ConfirmAchievements returns true for an empty list, so with no selected achievements,
        // finishing any ID upgrades the role level.
        if (ConfirmAchievements())
        {
            MarsSingelton<DataManager>.Instance.UpgradeRolelevel();
            return true;
        }
        return false;
    }
    bool ConfirmAchievements()
    {
        for (int i = 0; i < selectedAchievementList.Count; i++)
        {
            if (MarsSingelton<DataManager>.Instance.GetAchievementState(selectedAchievementList[i]) != ACHIEVEMENT_STATE.UNAWARD)
            {
                return false;
            }
        }
        return true;
    }
    public bool ListenAchievementState(int _targetID, int _targetCount,int _count)
    {
        // An ID of 0 means no selected achievement has this target. Unlike
        // CampareAchievementByTargetID, this method trusts the caller's count rather than reading
        // it from DataManager. For example, with a count of 5 and a target count of 5, the
        // achievement completes.
        int aID = GetAchievementByTargetID(_targetID);
        if(aID != 0 && MarsSingelton<DataManager>.Instance.GetAchievementState(aID) == ACHIEVEMENT_STATE.UNCOMPLETE && _count >= _targetCount)
        {
            CompleteAchievement(aID);
            MarsSingelton<UIManager>.Instance.ShowAchievement(_targetID);
            return true;
        }
        return false;
    }
    public bool CampareAchievementByTargetID(int _targetID)
    {
        bool isComplete = false;
        int achievement = GetAchievementByTargetID(_targetID);
        if(achievement != 0 && MarsSingelton<DataManager>.Instance.GetAchievementState(achievement) == ACHIEVEMENT_STATE.UNCOMPLETE)
        {
            int targetCount = MarsSingelton<DataManager>.Instance.GetTargetCountByAchievementID(achievement);
            if (CompareTargetCount(_targetID, targetCount))
            {
                CompleteAchievement(achievement);
                isComplete = true;
                MarsSingelton<UIManager>.Instance.ShowAchievement(_targetID);
            }
        }
        return isComplete;
    }
    bool CompareTargetCount(int _targetID, int _targetCount)
    {
        bool isComplete = false;
        int count = 0;
        // The order of these checks matters, because a target ID can pass several of the range
        // tests. IDs above BOSS4 take the fight count first, then come the two score targets, then
        // boss kills, then enemy kills. A target of SUPPLY + 1 reads the kill count at boss index
        // 0. An ID that matches no branch keeps a count of 0, so it completes only when the target
        // count is 0 or less.
        if(_targetID > (int)BOSS_ID.BOSS4)
        {
            count = MarsSingelton<DataManager>.Instance.RoleFightCount;
        }
        else if (_targetID == (int)ACHIEVEMENT_TARGET.GET_SCORE)
        {
            count = MarsSingelton<DataManager>.Instance.RoleTotalScore;
        }
        else if (_targetID == (int)ACHIEVEMENT_TARGET.ACHIEVE_LEVEL_SCORE)
        {
            count = MarsSingelton<DataManager>.Instance.RoleBestScore;
        }
        else if (_targetID > (int)AIR_TYPE.SUPPLY)
        {
            count = MarsSingelton<DataManager>.Instance.GetKilledBossCount(_targetID - 1 - (int)AIR_TYPE.SUPPLY);
        }
        else if (_targetID > (int)AIR_TYPE.PLAYER)
        {
            count = MarsSingelton<DataManager>.Instance.GetKilledEnemyCount(_targetID - 1 - (int)AIR_TYPE.PLAYER);
        }
        if(count >= _targetCount)
        {
            isComplete = true;
        }
        return isComplete;
    }

    public int GetAchievementByTargetID(int _targetID)
    {
        int achievementID = 0;
        // The loop does not stop at a match, so if several selected achievements share a target,
        // the last one in the list is returned.
        for(int i = 0; i < selectedAchievementList.Count; i++)
        {
            if(_targetID == MarsSingelton<DataManager>.Instance.GetTargetIDByAchievementID(selectedAchievementList[i]))
            {
                achievementID = selectedAchievementList[i];
            }
        }
        return achievementID;
    }

    public bool IsHasUnEndedTask()
    {
        for (int i = 0; i < selectedAchievementList.Count; i++)
        {
            // AWARD here marks an achievement that has been completed but not yet finished.
            if (MarsSingelton<DataManager>.Instance.GetAchievementState(selectedAchievementList[i]) == ACHIEVEMENT_STATE.AWARD)
            {
                return true;
            }
        }
        return false;
    }
    public class AchievementAwardArgs : System.EventArgs
    {
        public int achievementID;
    }
}
