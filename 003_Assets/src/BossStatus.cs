/*
 * Tracks boss health and applies hits. ApplyDemage subtracts immediate damage, shows it through
 * UIManager, and can start a damage-over-time run that Update ticks once per second for _secCount
 * ticks. Both paths call BossSystem.Dead when health drops to zero or below, and ApplyDemage
 * ignores hits once health is at or below zero. SetHealth overrides the HP value copied on enable.
 */
using UnityEngine;

/// <summary>
/// 辅助类，定义Bosses的状态属性.
/// </summary>
public class BossStatus : MarsBehaviour
{
    public int HP = 100;

    private BossSystem boss;

    private int m_HP;

    private bool isSecondAttacked;

    private float currentTime;

    private int secDemage;

    private int secDemageCount;

	private Transform myTransform;

	void OnEnable () 
    {
        boss = this.GetInterfaceComponent<BossSystem>();

        m_HP = HP;

        isSecondAttacked = false;

		myTransform = transform;
	}

	public void BeginAI()
	{
		boss.BeginAI ();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (isSecondAttacked)
        {
            currentTime += Time.deltaTime;
            // E.g. _secdemage 3 with _secCount 2 deals 3 at one second and 3 more at two seconds,
            // then stops.
            if (currentTime >= 1f)
            {
                ApplySecDemage(secDemage);
                secDemageCount--;
                if (secDemageCount <= 0)
                {
                    isSecondAttacked = false;
                }
                currentTime = 0;
            }
        }
	}

    private void ApplySecDemage(int p)
    {
        if (m_HP > 0)
        {
            MarsSingelton<UIManager>.Instance.Hurt(myTransform, p);
            m_HP -= p;

            if (m_HP <= 0)
            {
                boss.Dead();
            }
        }
    }

    /// <summary>
    /// 攻击自己.
    /// </summary>
    public void ApplyDemage(int _demage, int _secdemage, int _secCount)
    {
        if (m_HP <= 0)
            return;

        m_HP -= _demage;
        MarsSingelton<UIManager>.Instance.Hurt(myTransform, _demage);

        // A new hit replaces any running damage-over-time and restarts its timer.
        if (_secCount != 0)
        {
            isSecondAttacked = true;
            secDemage = _secdemage;
            secDemageCount = _secCount;
            currentTime = 0;
        }

        if (m_HP <= 0)
        {
            boss.Dead();
        }
    }

    /// <summary>
    /// 初始化生命值.
    /// </summary>
    /// <param name="theHealth">The health.</param>
    public void SetHealth(int theHealth)
    {
        m_HP = theHealth;
    }
}
