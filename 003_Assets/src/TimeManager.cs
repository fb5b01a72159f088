/*
 * Tracks a level clock and a total play clock each frame, and controls the engine's global time
 * scale. StartTiming/StopTiming and PauseTiming/ResumeTiming gate the level clock, which also adds
 * 45 points through GameInfo for each second it accumulates. StartGame/EndGame gate the total
 * clock separately. Pause, Resume, SetTimeSpeed and the slow-down coroutine write Time.timeScale
 * directly, and because Time.deltaTime is scaled, both clocks freeze when the scale is 0.
 */
using UnityEngine;
using System.Collections;
using CDebug;

/*
文件名: TimeManager.cs

    功能: 时间管理器
*/
public class TimeManager : MarsSingelton<TimeManager>
{
    private float myTimeScale;//记录时间缩放
    private bool isParse;		//记录暂停状态

    private float m_gameTime;		//关卡耗时
    private float m_totalGameTime;	//游戏耗时
    private float m_oneSecond;		//每秒计时
    private bool m_isTiming;			//是否开始计时

    private bool m_isPause;			//暂停计时

    private bool m_isBeginGame;

    private int timeCount;

    void OnEnable()
    {

    }

    void Awake()
    {
        myTimeScale = Time.timeScale;
        m_gameTime = 0.0f;
        m_totalGameTime = 0.0f;
        m_isTiming = false;

        m_isPause = false;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		// The level clock advances only while timing is on and not paused, and m_oneSecond carries
		// time toward the next score award.
		if(m_isTiming && !m_isPause) {
            m_gameTime += Time.deltaTime;
            m_oneSecond += Time.deltaTime;
            if (m_oneSecond >= 1f)
            {
                GameInfo.Instance.AddCurrentScore(45);
                // Resetting to 0 instead of subtracting 1 drops the overshoot: at 1.02 s it resets
                // to 0, so each award loses 0.02 s.
                m_oneSecond = 0f;
            }
        }
        // The total clock ignores PauseTiming and stops only after EndGame or when the time scale
        // is 0.
        if(m_isBeginGame)
        {
            m_totalGameTime += Time.deltaTime;
        }
    }

    void OnApplicationQuit()
    {

    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void Pause()
    {
        isParse = true;
        Time.timeScale = 0;             //把游戏时间缩放设置为0
    }


    /// <summary>
    /// 恢复游戏
    /// </summary>
    public void Resume()
    {
        isParse = false;
        Time.timeScale = 1;             //把游戏时间缩放为设置为1
    }

    public void SetTimeSpeed(float timeSpeed)
    {
        Time.timeScale = timeSpeed;
    }



    #region--------------TimeManager custom method begin-----------

    /// <summary>
    /// 开始计时
    /// </summary>
    public void StartTiming()
    {
        Log.Message("start timing");
        // The per-second counter is reset too, so a fresh level waits a full second before its
        // first award.
        m_gameTime = 0.0f;
        m_oneSecond = 0.0f;
        m_isTiming = true;
        m_isPause = false;
    }

    /// <summary>
    /// 重新计时
    /// </summary>
    public void RestartTiming()
    {
        // m_oneSecond and m_isPause are kept, so a clock that was paused stays paused after a
        // restart.
        m_gameTime = 0.0f;
        m_isTiming = true;
        Log.Message("restart timing");
    }

    /// <summary>
    /// 停止计时
    /// </summary>
    public void StopTiming()
    {
        Log.Message("stop timing");
        m_isTiming = false;
        // Elapsed time is also zeroed, so GetGameTime returns 0 after a stop.
        m_gameTime = 0;
    }

    /// <summary>
    /// 暂停计时
    /// </summary>
    public void PauseTiming()
    {
        // This only acts while timing is on, so calls made before StartTiming are ignored.
        if (m_isTiming)
        {
            Log.Message("pause timing");
            m_isPause = true;
        }
    }

    /// <summary>
    /// 继续计时
    /// </summary>
    public void ResumeTiming()
    {
        if (m_isTiming)
        {
            Log.Message("resume timing");
            m_isPause = false;
        }
    }

    /// <summary>
    /// 获得关卡耗时
    /// </summary>
    /// <returns></returns>
    public float GetGameTime()
    {
        return m_gameTime;
    }

    /// <summary>
    /// 获得游戏是否已开始计时
    /// </summary>
    /// <returns></returns>
    public bool GetIsTiming()
    {
        return m_isTiming;
    }

    /// <summary>
    /// 获得游戏总耗时
    /// </summary>
    /// <returns></returns>
    public float GetGameTotalTime()
    {
        return m_totalGameTime;
    }

    public void StartGame()
    {
        m_isBeginGame = true;
        timeCount = 0;
    }

    public void EndGame()
    {
        m_isBeginGame = false;
    }

    public float DeltaTime
    {
        get
        {
            // This returns 0 only for the timing pause. Pause() sets isParse and the scale
            // instead, which Time.deltaTime already reflects.
            if (m_isPause == true)
                return 0.0f;
            return Time.deltaTime;
        }
    }

    #endregion--------------TimeManager custom method end-----------

    public void SlowDown()
    {
        // The coroutine is started by its string name so that GrowUp can stop it by the same name.
        StartCoroutine("SlowDownTime");
    }

    public void GrowUp()
    {
        // Stopping the fade first matters, because otherwise it would keep lowering the scale on
        // the next frame.
        StopCoroutine("SlowDownTime");
        Time.timeScale = 1;
    }

    IEnumerator SlowDownTime()
    {
        // realtimeSinceStartup is unscaled, so the fade keeps its pace while timeScale shrinks.
        float startTime = Time.realtimeSinceStartup;
        float _deltaTime = 0;
        while(Time.timeScale > 0)
        {
            _deltaTime = Time.realtimeSinceStartup - startTime;
            startTime = Time.realtimeSinceStartup;
            // The check uses 3× the step but subtracts only 2×, so the scale snaps early. At a
            // scale of 0.05 with a 0.02 s frame, 0.05 − 0.06 ≤ 0 gives 0 rather than 0.01.
            if (Time.timeScale - _deltaTime * 3 <= 0)
                Time.timeScale = 0;
            else
                Time.timeScale -= _deltaTime * 2;
            yield return null;
        }
        Time.timeScale = 0;
    }

    IEnumerator GrowUpTime()
    {
        float startTime = Time.realtimeSinceStartup;
        float _deltaTime = 0;
        while(Time.timeScale < 1)
        {
            _deltaTime = Time.realtimeSinceStartup - startTime;
            startTime = Time.realtimeSinceStartup;
            // The scale rises at 3 per real second, so it goes from 0 to 1 in about a third of a
            // second.
            Time.timeScale += _deltaTime * 3;
            yield return null;
        }
        Time.timeScale = 1;
    }
}
