/*
 * Spawns the character's bullets and applies gun damage. SetBulletIndex records the gun and calls
 * ResetDemage, which reads damage, secondary damage and secondary count from DataManager for the
 * gun's level and stores them. DoDemage and the red-ball callbacks later apply those stored
 * values. DepoleyBullet picks a spawn point from the side the character faces and instantiates
 * into the GameManager spawn pool on map layer one. Gun index 5 is a special case that spawns two
 * bullets.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterAttack : MarsBehaviour {
    [System.Serializable]
    public class Bullet {
        public List<Transform> bullets = new List<Transform>();
    }
    CharacterSystem character;
    int m_IndexOfBullet = 0;
    Transform m_currentBullet;
    Transform m_deployedBullet;
    Transform m_currentPoint;
    int m_currentGunIndex;
    int m_currentGunLevel;
    int m_power;
    int m_secondPower;
    int m_secondCount;

    public List<Bullet> m_bullets = new List<Bullet>();
    public int[] m_demages;
    public Transform m_bulletSpawnPointL;
    public Transform m_bulletSpawnPointR;
    public Transform[] bulletPointsL;
    public Transform[] bulletPointsR;
    GameObject m_displayBullet;
    public bool canAttack = false;
    int deployBulletIndex;

    void Start() {
        character = this.GetInterfaceComponent<CharacterSystem>();
        canAttack = true;
    }
    
    void Update() {

    }

    public void DepoleyBullet() {
        // GetDirection true selects the right-hand points. The array is indexed by the gun index
        // stored in SetBulletIndex, whereas GetBullet uses character.status.GetGunIndex().
        m_currentPoint = character.GetDirection() ? bulletPointsR[m_currentGunIndex] : bulletPointsL[m_currentGunIndex];
        
        // Redball
		if (m_currentGunIndex == 5) {
            // Bullet list entries 0 and 1 are spawned, the second 0.4 units higher. OnAttack is
            // cleared before subscribing so each bullet carries only the one handler added here.
            // The first deals m_power and the second m_secondPower.
            m_deployedBullet = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, GetBullet(0), m_currentPoint.position, Quaternion.identity, MarsSingelton<GameInfo>.Instance.GetMapLayerOne());
            BulletRedBall bullet = m_deployedBullet.GetComponent<BulletRedBall>();
            bullet.OnAttack = null;
            bullet.OnAttack += DoDemageByBulletOne;
        
            m_deployedBullet = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, GetBullet(1), m_currentPoint.position + Vector3.up * 0.4f, Quaternion.identity, MarsSingelton<GameInfo>.Instance.GetMapLayerOne());
            bullet = m_deployedBullet.GetComponent<BulletRedBall>();
            bullet.OnAttack = null;
            bullet.OnAttack += DoDemageByBulletTwo;
        }
		else {
        m_deployedBullet = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, GetBullet(), m_currentPoint.position, Quaternion.identity, MarsSingelton<GameInfo>.Instance.GetMapLayerOne());
        }
    }

    // Redball secondary damage
    void DoDemageByBulletTwo(Transform targetTrans) {
        // An enemy entry is checked before a boss entry. A target in neither dictionary takes no
        // damage, and the secondary values are passed as zero.
        if (MarsSingelton<GameInfo>.Instance.currentEnemys.ContainsKey(targetTrans)) {
            MarsSingelton<GameInfo>.Instance.currentEnemys[targetTrans].status.ApplyDemage(m_secondPower, 0, 0);
        }
        else if (MarsSingelton<GameInfo>.Instance.currentBosses.ContainsKey(targetTrans)) {
            MarsSingelton<GameInfo>.Instance.currentBosses[targetTrans].system.status.ApplyDemage(m_secondPower, 0, 0);
        }
    }

    void DoDemageByBulletOne(Transform targetTrans) {
        if (MarsSingelton<GameInfo>.Instance.currentEnemys.ContainsKey(targetTrans)) {
            MarsSingelton<GameInfo>.Instance.currentEnemys[targetTrans].status.ApplyDemage(m_power, 0, 0);
        }
        else if (MarsSingelton<GameInfo>.Instance.currentBosses.ContainsKey(targetTrans)) {
            MarsSingelton<GameInfo>.Instance.currentBosses[targetTrans].system.status.ApplyDemage(m_power, 0, 0);
        }
    }

    public void ReturnBullet() {
        // Attack is re-enabled only when a display bullet is held.
        if (m_displayBullet != null) {
            m_displayBullet.SetActive(true);
            canAttack = true;
        }
    }
    
    public void SetDisplayBullet(GameObject _displayBullet) {
        m_displayBullet = _displayBullet;
        m_displayBullet.SetActive(true);
    }

    /// <summary>
    /// Unlike the red-ball callbacks, both overloads pass all three stored values.
    /// </summary>
    public void DoDemage(EnemyStatus _enemy) {
        _enemy.ApplyDemage(m_power, m_secondPower, m_secondCount);
    }

    public void DoDemage(BossStatus _boss) {
        _boss.ApplyDemage(m_power, m_secondPower, m_secondCount);
    }

    void SetIndexOfBullet(int index) {
        m_IndexOfBullet = index;
    }

    Transform GetBullet() {
        if (m_IndexOfBullet < m_bullets.Count) {
            if (m_bullets[character.status.GetGunIndex()].bullets.Count > 1) {
               // Random.Range with ints excludes the upper bound, so any entry 0..Count-1 can be
               // picked. A single-entry list always uses 0.
               deployBulletIndex = Random.Range(0, m_bullets[character.status.GetGunIndex()].bullets.Count); 
            } else {
            	deployBulletIndex = 0;
            }
            m_currentBullet = m_bullets[character.status.GetGunIndex()].bullets[deployBulletIndex];
        } else {
            m_currentBullet = null;
        }

        return m_currentBullet;
    }

    // Redball
    Transform GetBullet(int _index) {
        if (m_IndexOfBullet < m_bullets.Count) {
            // If the list has no entry at _index, deployBulletIndex keeps whatever the previous
            // call set.
            if (m_bullets[character.status.GetGunIndex()].bullets.Count > _index) {
               deployBulletIndex = _index; 
            }
            m_currentBullet = m_bullets[character.status.GetGunIndex()].bullets[deployBulletIndex];
        } else {
            m_currentBullet = null;
        }

        return m_currentBullet;
    }

    public void SetBulletIndex(int _index, GameObject _displayBullet) {
        // A new display bullet replaces the reference. With null, the display object currently
        // held is destroyed.
        if (_displayBullet != null) {
            SetDisplayBullet(_displayBullet);
        }
        else if (m_displayBullet != null) {
            Destroy(m_displayBullet);
        }
        m_currentGunIndex = _index;
        m_currentGunLevel = MarsSingelton<DataManager>.Instance.GetRoleGunLevel(_index);
        ResetDemage();
    }

    public int GetBulletIndex() {
        return m_currentGunIndex;
    }

    public void SetDemagePower(int _power, int _secpower, int _secCount) {
        m_power = _power;
        m_secondPower = _secpower;
        m_secondCount = _secCount;
    }

    public void ResetDemage() {
        m_currentGunLevel = MarsSingelton<DataManager>.Instance.GetRoleGunLevel(m_currentGunIndex);
        int curIndex = m_currentGunLevel;

        // Try-gun mode uses level 0 data whatever level is owned. The second-hit count comes from
        // the gun alone, not its level.
        if (MarsSingelton<GameInfo>.Instance.IsTryGun) {
            curIndex = 0;
        }

        int demage = MarsSingelton<DataManager>.Instance.GetGunDemage(m_currentGunIndex, curIndex);
        int demage2 = MarsSingelton<DataManager>.Instance.GetGunSecondDemage(m_currentGunIndex, curIndex);
        int demageCount = MarsSingelton<DataManager>.Instance.GetGunSecondCount(m_currentGunIndex);

        SetDemagePower(demage, demage2, demageCount);
    }
}
