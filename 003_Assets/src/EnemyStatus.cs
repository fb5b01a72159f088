/*
 * Tracks an enemy's hit points. ApplyDemage subtracts a direct hit, shows the number through
 * UIManager, and can start a damage-over-time effect. Update then applies that effect once per
 * second, for the given count, through AppluSecDemage. Results go to the EnemySystem as Hurt or
 * Dead. InitHealth sets the starting HP before hits arrive.
 */
using UnityEngine;

public class EnemyStatus : MarsBehaviour {

	public int enemyIndex;

    private Transform myTransform;


    private EnemySystem m_enemy;

    private int m_HP;



    private bool isSecondAttacked;
    private int secDemage;
    private int secDemageCount;

    private float currentTime;



	void OnEnable ()
	{

        m_enemy = this.GetInterfaceComponent<EnemySystem>();
        isSecondAttacked = false;

        myTransform = transform;
	}

    public void InitHealth(int _HP)
    {
        m_HP = _HP;
    }


    // Update is called once per frame
	void Update () {
        if (isSecondAttacked)
        {
            //second attack demages
            currentTime += Time.deltaTime;
            if (currentTime >= 1)
            {
                AppluSecDemage(secDemage);
                secDemageCount--;
                if (secDemageCount <= 0)
                {
                    isSecondAttacked = false;
                }
                currentTime = 0;
            }
        }
	}
    public void ApplyDemage(int _demage,int _secdemage,int _secCount)
    {
        m_HP -= _demage;

        //伤害数字显示在屏幕上
        MarsSingelton<UIManager>.Instance.Hurt(myTransform, _demage);

        // A hit with a nonzero count replaces any running effect and restarts its timer. For
        // example, secdemage 5 with count 3 deals 5 at 1 s, 2 s and 3 s after the hit.
        if (_secCount != 0)
        {
            isSecondAttacked = true;
            secDemage = _secdemage;
            secDemageCount = _secCount;
            currentTime = 0;
        }

        // Death is checked here on direct hits; ticks in AppluSecDemage call Dead when HP drops
        // to 0 or below.
        if (m_HP > 0)
        {
            m_enemy.Hurt();
        }
        else
        {
            m_enemy.Dead();
        }
    }

    public void AppluSecDemage(int _demage)
    {
        m_HP -= _demage;

        //伤害数字显示在屏幕上
        MarsSingelton<UIManager>.Instance.Hurt(myTransform, _demage);

        if (m_HP <= 0)
        {
            isSecondAttacked = false;
            m_enemy.Dead();
        }
    }
}
