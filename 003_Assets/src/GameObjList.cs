using UnityEngine;

/// <summary>
/// Templates the run spawns from: enemies by id, traps by type, the trap death object, the big gem
/// and the hurt number.
/// </summary>
public class GameObjList : MarsSingelton<GameObjList>
{
    [System.Serializable]
    public class EnemyTemp
    {
        public Transform temp;
    }

    [System.Serializable]
    public class TrapTemp
    {
        public TrapSpawnManager.Type trapType;
        public Transform tempTrap;
    }

    /// <summary>
    /// Enemy ids start at 101, so the enemy with id 101 + i is at index i (as GameRecord counts
    /// kills).
    /// </summary>
    public EnemyTemp[] EnemyTemps;

    public TrapTemp[] TrapTemps;

    public Transform TempTrapDeath;

    public Transform TempBigGem;

    public Transform TempHurtNum;

    public Transform GetEnemyTransformByID(int _id)
    {
        return EnemyTemps[_id - 101].temp;
    }

    public Transform GetTrapDeathObj()
    {
        return TempTrapDeath;
    }
}
