/*
 * Routes game-level requests to other singletons. Map movement, speed, pausing and map-end
 * handlers go to GameManager and its map manager, while character setup, combat, mounting, flying
 * and head attachment go to the role system held by GameInfo. Enemy and boss records also live in
 * GameInfo; this class only orders the clear and spawn-point calls on them. Besides the
 * onEnableRide callback, the only state kept here is isOnMounting, which pairs RideOnMounting with
 * OffMounting.
 */
using UnityEngine;

public class GameCenter : MarsSingelton<GameCenter>
{
    public delegate void EnableRideHandler();
    public EnableRideHandler onEnableRide;

    public void MapMove(Vector3 dir)
    {
        MarsSingelton<GameManager>.Instance.theMapManager.Move(dir);
    }
    public void SetMapEndEvent(MapSpawnManager.MapEndHandler theEvent)
    {
        // Clearing before adding leaves exactly the given handler, unlike AddMapEndEvent, which
        // stacks handlers onto those already registered.
        MarsSingelton<GameManager>.Instance.theMapManager.OnMapEnd = null;
        MarsSingelton<GameManager>.Instance.theMapManager.OnMapEnd += theEvent;
    }
    public void AddMapEndEvent(MapSpawnManager.MapEndHandler theEvent)
    {
        MarsSingelton<GameManager>.Instance.theMapManager.OnMapEnd += theEvent;
    }
    public void RemoveMapEndEvent(MapSpawnManager.MapEndHandler theEvent)
    {
        MarsSingelton<GameManager>.Instance.theMapManager.OnMapEnd -= theEvent;
    }
    public void ClearMapEndEvents()
    {
        MarsSingelton<GameManager>.Instance.theMapManager.OnMapEnd = null;
    }

    #region 场景载入与角色配置
    public void SetUpGameFight()
    {
        MarsSingelton<GameManager>.Instance.SetGameState(GameState.Fight);
        // Fight mode loads skeleton data 1 and parkour mode loads 0; in both modes the game state
        // is set before the skeleton is changed.
        MarsSingelton<GameInfo>.Instance.role.m_System.SetSkeletonData(1);
    }
    public void SetUpGameParkour()
    {
        MarsSingelton<GameManager>.Instance.SetGameState(GameState.Parkour);
        MarsSingelton<GameInfo>.Instance.role.m_System.SetSkeletonData(0);
    }

    public void SetCharacterOut()
    {
        MarsSingelton<GameInfo>.Instance.role.m_System.MakePlayerOutside();
    }
    public void SetCharacterIn()
    {
        MarsSingelton<GameInfo>.Instance.role.m_System.MakePlayerInside();
    }
    #endregion


    #region 地图控制

    public void ChangeMapSpeed(float speedTimes)
    {
        // While the character is dead, speed requests are ignored and the map keeps its current
        // speed.
        if (MarsSingelton<GameInfo>.Instance.role.m_System.ctrlCharacterState != ControlCharacterState.Dead)
            MarsSingelton<GameManager>.Instance.theMapManager.ChangeSpeedTo(speedTimes);
    }
    public void SlowDownMap()
    {
        MarsSingelton<GameManager>.Instance.theMapManager.SlowDownMap();
    }
    #endregion

    #region 攻击与敌人

    public void AttackToEnemy(Transform theTrans)
    {
        // The transform is looked up among regular enemies first, then among bosses, and a
        // transform found in neither receives no damage. For a boss, the status sits one level
        // deeper, under its system.
        if (MarsSingelton<GameInfo>.Instance.currentEnemys.ContainsKey(theTrans))
        {
            MarsSingelton<GameInfo>.Instance.role.m_System.characterAttack.DoDemage(MarsSingelton<GameInfo>.Instance.currentEnemys[theTrans].status);
        }
        else if (MarsSingelton<GameInfo>.Instance.currentBosses.ContainsKey(theTrans))
        {
            MarsSingelton<GameInfo>.Instance.role.m_System.characterAttack.DoDemage(MarsSingelton<GameInfo>.Instance.currentBosses[theTrans].system.status);
        }
    }

    public void EnemyDead(Transform _hurtTrans)
    {
        MarsSingelton<GameInfo>.Instance.RemoveEnemy(_hurtTrans);
        // After the hurt enemy is removed, an empty enemy table also triggers GameInfo's
        // ClearEnemy. Unlike the ClearEnemy method below, this path does not reset the enemy spawn
        // point.
        if (MarsSingelton<GameInfo>.Instance.currentEnemys.Count == 0)
        {
            MarsSingelton<GameInfo>.Instance.ClearEnemy();
        }
    }

    public void ClearEnemy()
    {
        MarsSingelton<GameInfo>.Instance.ClearEnemy();
        // Resetting the spawn point follows the clear, and ClearBoss likewise removes boss spawn
        // points after clearing the bosses.
        MarsSingelton<GameInfo>.Instance.ResetEnemySpawnPoint();
    }

    public void ClearBoss()
    {
        MarsSingelton<GameInfo>.Instance.ClearBoss();
        MarsSingelton<GameInfo>.Instance.RemoveBossSpawnPoints();
    }


    #endregion

    #region 角色控制

    public void StopCharacter()
    {
        // Only this method and SetHeadTo check for a missing role; the other character calls
        // assume a role exists.
        if (MarsSingelton<GameInfo>.Instance.role != null)
            MarsSingelton<GameInfo>.Instance.role.m_System.Stop();
    }
    internal void RestartCharacter()
    {
        MarsSingelton<GameInfo>.Instance.role.m_System.Restart();

    }

    public void RunIntoFightStyle()
    {
        MarsSingelton<GameInfo>.Instance.role.m_System.RunIntoTheSelfControlMap();
    }
    public void RunOut()
    {
        MarsSingelton<GameInfo>.Instance.role.m_System.RunOut();
    }

    public void BanInputControl()
    {
        MarsSingelton<GameManager>.Instance.BanControl();
    }

    public void AllowInputControl()
    {
        MarsSingelton<GameManager>.Instance.AllowControl();
    }

    public void SetTargetPosition(Transform _targetPosition)
    {
        MarsSingelton<GameInfo>.Instance.role.m_System.SetTargetPosition(_targetPosition);
    }

    #endregion

    #region 坐骑

    public void RideOnMounting(Transform _partner, SpineAnimationManager _animationManager, int _mountingIndex)
    {
        MarsSingelton<GameInfo>.Instance.role.m_System.RideOnMounting(_partner, _animationManager, _mountingIndex);
        // Both the role and the map manager switch to mounted mode, and only then is the flag set
        // for OffMounting.
        MarsSingelton<GameManager>.Instance.theMapManager.RideOnMounting();
        isOnMounting = true;
    }

    //换回人形
    private bool isOnMounting = false;
    public void OffMounting()
    {
        // The flag makes OffMounting act only after a RideOnMounting, so repeated calls reach the
        // role and the map manager just once.
        if (isOnMounting == true)
        {
            MarsSingelton<GameInfo>.Instance.role.m_System.OffMounting();
            MarsSingelton<GameManager>.Instance.theMapManager.OffMounting();
            isOnMounting = false;
        }
    }


    public void Fly()
    {
        MarsSingelton<GameInfo>.Instance.role.m_System.Fly();
    }
    public void StopFly()
    {
        MarsSingelton<GameInfo>.Instance.role.m_System.StopFly();
    }
    #endregion

    #region 角色被攻击
    public void AttackToCharacter(int _power, int _demageType)
    {
        // Power and damage type are passed straight to the role's status with no scaling here.
        MarsSingelton<GameInfo>.Instance.role.m_System.status.ApplyDemage(_power, _demageType);
    }
    #endregion

    #region 开启乘骑
    public void EnableRide()
    {
        if (onEnableRide != null)
            onEnableRide();
    }
    #endregion

    #region 暂停游戏
    public void PauseMap()
    {
        MarsSingelton<GameManager>.Instance.PauseMap();
    }

    public void ResumeMap()
    {
        MarsSingelton<GameManager>.Instance.ResumeMap();
    }
    #endregion

    #region 初始化完成事件
    public void MapInitDone()
    {
        
    }
    public void CharacterInitDone()
    {
        // The game starts only when character initialization reports completion.
        MarsSingelton<GameManager>.Instance.BeginGame();
    }
    #endregion

    #region 切换头部挂接点
    public void SetHeadTo(int index)
    {
        // The head index is stored even when no role exists; only an existing role has its head
        // attachment re-initialised immediately.
        MarsSingelton<GameInfo>.Instance.HeadIndex = index;
        if (MarsSingelton<GameInfo>.Instance.role != null)
        {
            MarsSingelton<GameInfo>.Instance.role.m_System.animationManager.InitHeadAttachment();
        }
    }
    #endregion
}
